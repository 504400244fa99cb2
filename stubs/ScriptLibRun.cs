// Stand-in for the maker's script engine (ScriptLibRun): a script is C# methods, compiled by the
// framework's C# compiler (CodeDom), beside one generated class for each registered library class.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace ScriptLibRun
{
    public class ClassDataStack
    {
    }

    public class ScriptLibNamespace
    {
        public List<ScriptLibClass> arrayMember = new List<ScriptLibClass>();
    }

    public class ScriptLibClass
    {
        public string sNameClass = "";
        public List<ScriptLibMemberMethod> arrayMethod = new List<ScriptLibMemberMethod>();

        public ScriptLibClass(ScriptLibNamespace sln)
        {
        }
    }

    public class ScriptLibMemberMethod
    {
        public delegate bool DeleMethod(ClassDataStack cds, out object retn, object[] args);

        public string sName;
        public DeleMethod pMethod;
        /// <summary>
        /// direction:type:name, e.g. "out:ushort:value".
        /// </summary>
        public string[] arrayArg;
    }

    public class PrepareLibrary
    {
        public static void AddMethod(ScriptLibClass slc, string name, ScriptLibMemberMethod.DeleMethod method, params string[] args)
        {
            slc.arrayMethod.Add(new ScriptLibMemberMethod() { sName = name, pMethod = method, arrayArg = args });
        }
    }

    /// <summary>
    /// Compiles a script with the classes of a ScriptLibNamespace and runs its methods. Each
    /// generated method packs its arguments into object[], calls the registered delegate, copies
    /// the out slots back and returns retn as object.
    /// </summary>
    public class ScriptRunner
    {
        /// <summary>
        /// The first compile error, or "" when the script compiled.
        /// </summary>
        public string sError = "";

        object myScript;

        public ScriptRunner(ScriptLibNamespace sln, string sourceCode)
        {
            StringBuilder sb = new StringBuilder("using System;\nusing System.Text;\n");
            List<Func<object[], object>[]> arrayCall = new List<Func<object[], object>[]>();
            for (int k = 0; k < sln.arrayMember.Count; k++)
            {
                ScriptLibClass slc = sln.arrayMember[k];
                Func<object[], object>[] calls = new Func<object[], object>[slc.arrayMethod.Count];
                sb.AppendFormat("public static class {0} {{\npublic static Func<object[], object>[] m;\n", slc.sNameClass);
                for (int i = 0; i < calls.Length; i++)
                {
                    ScriptLibMemberMethod.DeleMethod method = slc.arrayMethod[i].pMethod;
                    calls[i] = delegate (object[] args)
                    {
                        object retn;
                        method(new ClassDataStack(), out retn, args);
                        return retn;
                    };

                    string[] arrayArg = slc.arrayMethod[i].arrayArg;
                    string[] param = new string[arrayArg.Length];
                    string[] value = new string[arrayArg.Length];
                    string copy = "";
                    for (int j = 0; j < arrayArg.Length; j++)
                    {
                        string[] a = arrayArg[j].Split(':');
                        bool bOut = a[0] == "out";
                        param[j] = (bOut ? "out " : "") + a[1] + " " + a[2];
                        value[j] = bOut ? "null" : a[2];
                        if (bOut) copy += string.Format("{0} = ({1})a[{2}]; ", a[2], a[1], j);
                    }
                    sb.AppendFormat("public static object {0}({1}) {{ object[] a = {{ {2} }}; object r = m[{3}](a); {4}return r; }}\n",
                        slc.arrayMethod[i].sName, string.Join(", ", param), string.Join(", ", value), i, copy);
                }
                sb.Append("}\n");
                arrayCall.Add(calls);
            }
            sb.Append("public class Script {\n#line 1\n").Append(sourceCode).Append("\n}\n");

            CompilerParameters cp = new CompilerParameters();
            cp.GenerateInMemory = true;
            cp.ReferencedAssemblies.Add("System.dll");
            CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp, sb.ToString());
            for (int i = 0; i < cr.Errors.Count; i++)
            {
                CompilerError ce = cr.Errors[i];
                if (ce.IsWarning) continue;
                sError = string.Format("Script line {0}: {1}", ce.Line, ce.ErrorText);
                return;
            }

            for (int i = 0; i < arrayCall.Count; i++)
            {
                cr.CompiledAssembly.GetType(sln.arrayMember[i].sNameClass).GetField("m").SetValue(null, arrayCall[i]);
            }
            myScript = Activator.CreateInstance(cr.CompiledAssembly.GetType("Script"));
        }

        /// <summary>
        /// Runs the script's method of that name; a script's methods are private unless it says
        /// otherwise.
        /// </summary>
        public object Call(string name, params object[] args)
        {
            return myScript.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(myScript, args);
        }
    }
}
