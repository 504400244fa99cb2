/*
 * Exposes PLC scan reads and outputs to scripts as a class named PlcScan. AddClassPlcScan builds a
 * ScriptLibClass in the given namespace, registers each wrapper with its parameter list, and adds
 * the class to the namespace's members. Each wrapper converts the script's argument objects
 * through NetTools.ObjectValue, calls the matching static method on PlcScan, stores that call's
 * result in retn and returns true. Read wrappers also write the value they read back into args[2],
 * the slot declared as out.
 */
using System.Windows.Forms;
using Galvefen.Scada;

using ScriptLibRun;

namespace Gateway
{
    class PrepareLibraryPlcScan
    {
        /// <summary>
        /// Parameter strings read direction:type:name. Their order sets the args index each wrapper
        /// uses, so reordering them here means changing the wrapper to match.
        /// </summary>
        public static void AddClassPlcScan(ScriptLibNamespace sln)
        {
            ScriptLibClass scSys;

            scSys = new ScriptLibClass(sln);
            scSys.sNameClass = "PlcScan";

            PrepareLibrary.AddMethod(scSys, "GetWORD", 
                new ScriptLibMemberMethod.DeleMethod(GetWORD),
                "in:int:port", "in:int:address", "out:ushort:value"
                );
            PrepareLibrary.AddMethod(scSys, "GetDWORD",
                new ScriptLibMemberMethod.DeleMethod(GetDWORD),
                "in:int:port", "in:int:address", "out:uint:value"
                );
            PrepareLibrary.AddMethod(scSys, "GetFLOAT",
                new ScriptLibMemberMethod.DeleMethod(GetFLOAT),
                "in:int:port", "in:int:address", "out:float:value"
                );
            PrepareLibrary.AddMethod(scSys, "GetDOUBLE",
                new ScriptLibMemberMethod.DeleMethod(GetDOUBLE),
                "in:int:port", "in:int:address", "out:double:value"
                );
            PrepareLibrary.AddMethod(scSys, "GetINT64",
                new ScriptLibMemberMethod.DeleMethod(GetINT64),
                "in:int:port", "in:int:address", "out:ulong:value"
                );
            PrepareLibrary.AddMethod(scSys, "GetSTRING",
                new ScriptLibMemberMethod.DeleMethod(GetSTRING),
                "in:int:port", "in:int:address", "out:string:value"
                );

            // GetSYSTEM takes the same port and address as GetWORD and also yields a ushort.
            PrepareLibrary.AddMethod(scSys, "GetSYSTEM",
                new ScriptLibMemberMethod.DeleMethod(GetSYSTEM),
                "in:int:port", "in:int:address", "out:ushort:value"
                );

            // The three output methods share port, station, address, extra1 and extra2 and differ
            // only in the value: an int for digital, a double for analog, and an object plus an
            // element count for block.
            PrepareLibrary.AddMethod(scSys, "DigitalOutput",
                new ScriptLibMemberMethod.DeleMethod(DigitalOutput),
                "in:int:port", "in:int:station", "in:int:address", 
                "in:string:extra1", "in:int:extra2", "in:int:value"
                );
            PrepareLibrary.AddMethod(scSys, "AnalogOutput",
                new ScriptLibMemberMethod.DeleMethod(AnalogOutput),
                "in:int:port", "in:int:station", "in:int:address",
                "in:string:extra1", "in:int:extra2", "in:double:value"
                );

            PrepareLibrary.AddMethod(scSys, "BlockOutput",
                new ScriptLibMemberMethod.DeleMethod(BlockOutput),
                "in:int:port", "in:int:station", "in:int:address",
                "in:string:extra1", "in:int:extra2", "in:object:value", "in:int:array_size"
                );


            // The class becomes reachable from scripts once it is added to the namespace, after
            // all its methods are registered.
            sln.arrayMember.Add(scSys);
        }

        /// <summary>
        /// Reads at port args[0] and address args[1]; the result of PlcScan.GetWORD goes to retn
        /// and the value to args[2]. The wrapper returns true whatever GetWORD reported, so scripts
        /// judge the read by the value in retn.
        /// </summary>
        static bool GetWORD(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetWORD(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out ushort value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Same pattern as GetWORD, with a uint value.
        /// </summary>
        static bool GetDWORD(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetDWORD(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out uint value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Same pattern, with a float value.
        /// </summary>
        static bool GetFLOAT(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetFLOAT(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out float value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Same pattern, with a double value.
        /// </summary>
        static bool GetDOUBLE(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetDOUBLE(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out double value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Declared to scripts as ulong, matching the out type PlcScan.GetINT64 fills.
        /// </summary>
        static bool GetINT64(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetINT64(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out ulong value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Same pattern, with the value returned as a string.
        /// </summary>
        static bool GetSTRING(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetSTRING(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out string value
                                   );

            args[2] = value;
            return true;
        }

        static bool GetSYSTEM(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.GetSYSTEM(NetTools.ObjectValue.ToInt(args[0]),
                                   NetTools.ObjectValue.ToInt(args[1]),
                                   out ushort value
                                   );

            args[2] = value;
            return true;
        }

        /// <summary>
        /// Passes an empty string first, then narrows the script's ints: port and station to short,
        /// address to uint, extra2 to ushort and the value to sbyte. Only retn carries the outcome;
        /// no args slot is written back.
        /// </summary>
        static bool DigitalOutput(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.DigitalOutputToPlcScan(
                "",
                NetTools.ObjectValue.ToShort(args[0]),
                NetTools.ObjectValue.ToShort(args[1]),
                NetTools.ObjectValue.ToUint(args[2]),
                NetTools.ObjectValue.ToString(args[3]),
                NetTools.ObjectValue.ToUshort(args[4]),
                NetTools.ObjectValue.ToSbyte(args[5])
                );

            return true;
        }

        /// <summary>
        /// Same conversions as DigitalOutput, except that the value is passed as a double.
        /// </summary>
        static bool AnalogOutput(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.AnalogOutputToPlcScan(
                "",
                NetTools.ObjectValue.ToShort(args[0]),
                NetTools.ObjectValue.ToShort(args[1]),
                NetTools.ObjectValue.ToUint(args[2]),
                NetTools.ObjectValue.ToString(args[3]),
                NetTools.ObjectValue.ToUshort(args[4]),
                NetTools.ObjectValue.ToDouble(args[5])
                );

            return true;
        }

        /// <summary>
        /// args[5] is passed unconverted as the block data, and args[6] is converted to int as its
        /// size.
        /// </summary>
        static bool BlockOutput(ClassDataStack cds, out object retn, object[] args)
        {
            retn = PlcScan.BlockOutputToPlcScan(
                "",
                NetTools.ObjectValue.ToShort(args[0]),
                NetTools.ObjectValue.ToShort(args[1]),
                NetTools.ObjectValue.ToUint(args[2]),
                NetTools.ObjectValue.ToString(args[3]),
                NetTools.ObjectValue.ToUshort(args[4]),
                args[5],
                NetTools.ObjectValue.ToInt(args[6])
                );

            return true;
        }

    }
}
