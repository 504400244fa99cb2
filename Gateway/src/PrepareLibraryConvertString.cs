using System.Text;
using ScriptLibRun;
using NetTools;
namespace Gateway
{
    /// <summary>
    /// string convert class
    /// </summary>
    class PrepareLibraryConvertString
    {
        public static void AddClassConvertString(ScriptLibNamespace sln)
        {
            ScriptLibClass slc = new ScriptLibClass(sln);
            slc.sNameClass = "ConvertString";
            // Argument descriptors are direction:type:name; the order must match args indexes read
            // in each method.
            ScriptLibRun.PrepareLibrary.AddMethod(slc, "StringToUtf8Bytes", StringToUtf8Bytes, new string[] {
                "in:string:buffer"
            });
            ScriptLibRun.PrepareLibrary.AddMethod(slc, "Utf8BytesToString", Utf8BytesToString, new string[] {
                "in:byte[]:buffer", "in:int:byte_offset", "in:int:byte_count"
            });

            sln.arrayMember.Add(slc);
        }

        /// <summary>
        /// string convert to byte[]
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="retn"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static bool StringToUtf8Bytes(ClassDataStack cds, out object retn, object[] args)
        {
            string strData = ObjectValue.ToString(args[0]);
            Encoder encode = Encoding.UTF8.GetEncoder();
            char[] chars = strData.ToCharArray();

            // The output buffer is sized to the text's UTF-8 form. With flush true, a trailing
            // lone surrogate is written as a replacement character.
            byte[] bytes = new byte[encode.GetByteCount(chars, 0, chars.Length, true)];
            encode.GetBytes(chars, 0, chars.Length, bytes, 0, true);

            retn = bytes;

            return true;
        }

        /// <summary>
        /// byte[] convert to string
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="retn"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static bool Utf8BytesToString(ClassDataStack cds, out object retn, object[] args)
        {
            byte[] bytes = ObjectValue.ToByteArray(args[0]);
            int offset = ObjectValue.ToInt(args[1]);
            int count = ObjectValue.ToInt(args[2]);

            Decoder decode = Encoding.UTF8.GetDecoder();
            char[] chars = new char[count];
            // A fresh decoder per call: a multibyte sequence cut at offset+count is not carried
            // over. count chars is enough, since UTF-8 never yields more chars than bytes.
            int char_count = decode.GetChars(bytes, offset, count, chars, 0);
            string strData = "";
            for (int i = 0; i < char_count; i++)
            {
                // Decoding stops at the first NUL, so zero-padded buffers return only the text
                // before it.
                if (chars[i] == '\0')
                    break;

                strData += char.ToString(chars[i]);
            }
            retn = strData;

            return true;
        }
    }
}
