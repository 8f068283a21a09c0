/*
 * GetLogic maps a logic serial number to a Logic and returns null for every input.
 */
namespace Ublockly.Storage
{
    public class LogicStorage
    {
        public static Logic GetLogic(string logicSN)
        {
            return null;
        }
    }
}
