/*
 * Byte-backed enum with two values, DIN1 as 0 and MoveSensor as 1.
 */
namespace FM21XXConfigurator.Common
{
    public enum MoveDetect : byte
    {
        DIN1 = 0,        
        MoveSensor = 1
    }
}
