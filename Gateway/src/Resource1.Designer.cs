namespace Gateway
{
    /// <summary>
    /// The protocol scripts, kept as text files under Resources/.
    /// </summary>
    internal class Resource1
    {
        static System.Resources.ResourceManager resourceMan = new System.Resources.ResourceManager("Gateway.Resource1", typeof(Resource1).Assembly);

        internal static string MODBUS_MODBUS { get { return resourceMan.GetString("MODBUS_MODBUS"); } }
        internal static string AOB_AOB { get { return resourceMan.GetString("AOB_AOB"); } }
        internal static string USER_Sample { get { return resourceMan.GetString("USER_Sample"); } }
    }
}
