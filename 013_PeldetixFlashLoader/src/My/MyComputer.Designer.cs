namespace Peldetix.FlashLoader.My
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer
    {
        [global::System.Diagnostics.DebuggerHidden]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public MyComputer() { }
    }

    [global::Microsoft.VisualBasic.CompilerServices.StandardModule]
    [global::Microsoft.VisualBasic.HideModuleName]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    internal sealed class MyProject
    {
        // ---------------------------
        // Computer object like My.Computer
        // ---------------------------
        private static readonly ThreadSafeObjectProvider<MyComputer> m_ComputerObjectProvider
            = new ThreadSafeObjectProvider<MyComputer>();
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static MyComputer Computer
        {
            [global::System.Diagnostics.DebuggerHidden]
            get { return m_ComputerObjectProvider.GetInstance; }
        }

        // ---------------------------
        // Application object like My.Application
        // ---------------------------
        private static readonly ThreadSafeObjectProvider<MyApplication> m_AppObjectProvider
            = new ThreadSafeObjectProvider<MyApplication>();
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static MyApplication Application
        {
            [global::System.Diagnostics.DebuggerHidden]
            get { return m_AppObjectProvider.GetInstance; }
        }

        // ---------------------------
        // User object like My.User
        // ---------------------------
        private static readonly ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider
            = new ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        internal static global::Microsoft.VisualBasic.ApplicationServices.User User
        {
            [global::System.Diagnostics.DebuggerHidden]
            get { return m_UserObjectProvider.GetInstance; }
        }

        // ---------------------------
        // Forms object like My.Forms
        // ---------------------------
        private static ThreadSafeObjectProvider<MyForms> m_MyFormsObjectProvider
            = new ThreadSafeObjectProvider<MyForms>();
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Forms")]
        internal static MyForms Forms
        {
            [global::System.Diagnostics.DebuggerHidden]
            get { return m_MyFormsObjectProvider.GetInstance; }
        }

        // ---------------------------
        // WebServices object like My.WebServices
        // ---------------------------
        private static readonly ThreadSafeObjectProvider<MyWebServices> m_MyWebServicesObjectProvider
            = new ThreadSafeObjectProvider<MyWebServices>();
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        internal static MyWebServices WebServices
        {
            [global::System.Diagnostics.DebuggerHidden]
            get { return m_MyWebServicesObjectProvider.GetInstance; }
        }

        // ---------------------------
        // My.Forms pattern for FormMain
        // ---------------------------
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::Microsoft.VisualBasic.MyGroupCollectionAttribute(
            "System.Windows.Forms.Form",
            "Create__Instance__",
            "Dispose__Instance__",
            "My.MyProject.Forms"
        )]
        internal sealed class MyForms
        {
            [global::System.ThreadStatic] private static global::System.Collections.Hashtable m_FormBeingCreated;

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public FormMain m_FormMain; // top-level form pattern

            [global::System.Diagnostics.DebuggerHidden]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyForms() { }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override bool Equals(object o) => base.Equals(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(o));

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override int GetHashCode() => base.GetHashCode();

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal new global::System.Type GetType() => typeof(MyForms);

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString() => base.ToString();

            [global::System.Diagnostics.DebuggerHidden]
            private static T Create__Instance__<T>(T Instance) where T : global::System.Windows.Forms.Form, new()
            {
                bool SetProjectError(global::System.Exception exception)
                {
                    global::Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                    return true;
                }

                if (Instance == null || Instance.IsDisposed)
                {
                    if (m_FormBeingCreated != null)
                    {
                        if (m_FormBeingCreated.ContainsKey(typeof(T)))
                            throw new global::System.InvalidOperationException(
                                global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_RecursiveFormCreate"));
                    }
                    else
                    {
                        m_FormBeingCreated = new global::System.Collections.Hashtable();
                    }
                    m_FormBeingCreated.Add(typeof(T), null);
                    try
                    {
                        return new T();
                    }
                    catch (global::System.Reflection.TargetInvocationException ex) when (SetProjectError(ex)
                           && ex.InnerException != null)
                    {
                        string text = global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_SeeInnerException", ex.InnerException.Message);
                        throw new global::System.InvalidOperationException(text, ex.InnerException);
                    }
                    finally
                    {
                        m_FormBeingCreated.Remove(typeof(T));
                    }
                }
                return Instance;
            }

            [global::System.Diagnostics.DebuggerHidden]
            private void Dispose__Instance__<T>(ref T instance) where T : global::System.Windows.Forms.Form
            {
                instance.Dispose();
                instance = null;
            }

            // FormMain property
            public FormMain FormMain
            {
                [global::System.Diagnostics.DebuggerHidden]
                get
                {
                    m_FormMain = Create__Instance__<FormMain>((FormMain)m_FormMain);
                    return m_FormMain;
                }
                [global::System.Diagnostics.DebuggerHidden]
                set
                {
                    if (value == m_FormMain) return;
                    if (value != null) throw new global::System.ArgumentException("Property can only be set to Nothing");
                    Dispose__Instance__<FormMain>(ref m_FormMain);
                }
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        internal sealed class MyWebServices
        {
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden]
            public override bool Equals(object o) => base.Equals(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(o));

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden]
            public override int GetHashCode() => base.GetHashCode();

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden]
            internal new global::System.Type GetType() => typeof(MyWebServices);

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden]
            public override string ToString() => base.ToString();

            [global::System.Diagnostics.DebuggerHidden]
            private static T Create__Instance__<T>(T instance) where T : new()
                => instance == null ? new T() : instance;

            [global::System.Diagnostics.DebuggerHidden]
            private void Dispose__Instance__<T>(ref T instance)
                => instance = default(T);

            [global::System.Diagnostics.DebuggerHidden]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyWebServices() { }
        }

        // Provides a thread-safe object that can be created on a per-thread basis.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisible(false)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new()
        {
            [global::System.ThreadStatic]
            private static T m_ThreadStaticValue;

            internal T GetInstance
            {
                [global::System.Diagnostics.DebuggerHidden]
                get
                {
                    if (m_ThreadStaticValue == null)
                        m_ThreadStaticValue = new T();
                    return m_ThreadStaticValue;
                }
            }

            [global::System.Diagnostics.DebuggerHidden]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider() { }
        }
    }
}
