/*
 * Names the protocol kinds with fixed numbers; zero means unknown.
 */
namespace Gateway
{
    public enum EnumProtocolType
    {
        Unknown = 0,
        AOB = 1,
        MODBUS = 2,
        UserProtocol = 99,
    }
}
