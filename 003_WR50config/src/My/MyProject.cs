namespace WR50.config.My
{
    /// <summary>
    /// VB's My.MyProject, with only what the code reads: the default form instances (My.Forms).
    /// </summary>
    internal static class MyProject
    {
        internal static readonly MyForms Forms = new MyForms();

        internal sealed class MyForms
        {
            private Form1 _Form1;

            /// <summary>
            /// The default Form1: the same window for every caller, made anew only when none exists
            /// yet or the last one was disposed.
            /// </summary>
            public Form1 Form1
            {
                get
                {
                    if (_Form1 == null || _Form1.IsDisposed)
                        _Form1 = new Form1();
                    return _Form1;
                }
            }
        }
    }
}
