/*
 * Resolves an assembly and answers reflection questions about it, such as which class implements
 * an interface, or how to create a type by name and look up its members. A constructor fixes the
 * assembly: the entry assembly, one passed in, or the first .exe or .dll file in this library's
 * folder that defines a given full type name. The instance methods then all read that one stored
 * assembly. The static methods work without an instance, loading each file from the same folder
 * listing in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Peldetix.Toolbox.Library
{
    public class AssemblySupport
    {
        /// <summary>
        /// Set only by a constructor and never reassigned, so every instance method inspects the
        /// same assembly.
        /// </summary>
        private Assembly _asm;

        public AssemblySupport()
        {
            _asm = Assembly.GetEntryAssembly();
        }

        public AssemblySupport(Assembly assembly)
        {
            _asm = assembly;
        }

        /// <summary>
        /// Searches GetAssemblyFileNames in order, and the first file that defines the class wins.
        /// Because .exe files are listed before .dll files, an executable is preferred when several
        /// files define the same name.
        /// </summary>
        public AssemblySupport(string strFullClassName)
        {
            foreach (string s in GetAssemblyFileNames())
            {
                Assembly a;
                Type[] types;
                try
                {
                    a = Assembly.LoadFile(s);
                    types = a.GetTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                // Executables and dlls alike are searched.
                if (a != null)
                {
                    foreach (Type t in types)
                    {
                        // Type.ToString gives the full name, so namespace and case must match
                        // exactly, for example "Peldetix.Toolbox.Library.AssemblySupport".
                        if (t.ToString().Equals(strFullClassName))
                        {
                            _asm = a;
                            return;
                        }
                    }
                }
            }
            // Reached only when no file held the class; files that fail to load or to list their
            // types are skipped.
            throw new ArgumentException(AssemblySupport_Resources.ClassNotFoundMsg, strFullClassName);
        }

        public Assembly Assembly
        {
            get { return _asm; }
        }

        /// <summary>
        /// Concatenates the results of each file in folder order. A type name defined in several
        /// files appears once per file, and files that fail to load add nothing.
        /// </summary>
        public static List<string> GetInterfaceImplementors(Type tInterface)
        {
            List<string> lstImplementors = new List<string>();
            GetAssemblyFileNames().ForEach(delegate(string strFileName) { lstImplementors.AddRange(GetAssemblyInterfaceImplementors(strFileName, tInterface)); });
            return lstImplementors;
        }

        /// <summary>
        /// Returns null both when loading or construction throws and when the assembly has no type
        /// of that name, so callers cannot tell these cases apart.
        /// </summary>
        public static object GetInstance(string strAssemblyFileName, string strType)
        {
            try
            {
                Assembly asm = Assembly.LoadFile(strAssemblyFileName);
                return asm.CreateInstance(strType);
            }
            catch
            {
            }
            return null;
        }

        public bool IsInterfaceSupported(Type tInterface)
        {
            return !string.IsNullOrEmpty(GetNameForInterfaceImplementingClass(tInterface));
        }

        /// <summary>
        /// Returns the full name of the first class, in GetTypes order, that implements the
        /// interface, or an empty string when none does. IsInterfaceSupported relies on that empty
        /// result.
        /// </summary>
        public string GetNameForInterfaceImplementingClass(Type tInterface)
        {
            foreach (Type t in _asm.GetTypes())
            {
                if (HasInterfaceImplemented(t, tInterface) && t.IsClass)
                {
                    return t.ToString();                    
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the static overload this has no catch, so exceptions from the type's constructor
        /// reach the caller. A missing type name gives null.
        /// </summary>
        public object GetInstance(string strType)
        {
            object obj = _asm.CreateInstance(strType);
            return obj;
        }

        /// <summary>
        /// Looks only at public members of the instance's runtime type. An overloaded method name
        /// makes Type.GetMethod throw an ambiguous-match exception.
        /// </summary>
        public MethodInfo GetMethod(object instance, string strMethod)
        {
            return instance.GetType().GetMethod(strMethod);
        }

        public PropertyInfo GetProperty(object instance, string strProperty)
        {
            return instance.GetType().GetProperty(strProperty);
        }

        /// <summary>
        /// GetInterfaces includes inherited interfaces, and the comparison is exact type identity,
        /// so an open generic interface does not match its closed forms.
        /// </summary>
        private static bool HasInterfaceImplemented(Type tType, Type tInterface)
        {
            foreach (Type t in tType.GetInterfaces())
            {
                if (t == tInterface)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the folder of this library's own assembly rather than the entry assembly's folder,
        /// and lists every .exe before any .dll.
        /// </summary>
        private static List<string> GetAssemblyFileNames()
        {
            List<string> lstFiles = new List<string>();
            string strLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            lstFiles.AddRange(Directory.GetFiles(strLocation, "*.exe"));
            lstFiles.AddRange(Directory.GetFiles(strLocation, "*.dll"));
            return lstFiles;
        }

        private static List<string> GetAssemblyInterfaceImplementors(string strAssemblyFileName, Type tInterface)
        {
            List<string> lstImplementors = new List<string>();
            try
            {
                Assembly asm = Assembly.LoadFile(strAssemblyFileName);
                // Only assemblies that have an entry point are scanned. Matching here uses the
                // interface list alone, without the class check that
                // GetNameForInterfaceImplementingClass applies.
                if (asm != null && asm.EntryPoint != null)
                {
                    foreach (Type t in asm.GetTypes())
                    {
                        if (HasInterfaceImplemented(t, tInterface))
                        {
                            lstImplementors.Add(t.ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return lstImplementors;
        }
    }
}
