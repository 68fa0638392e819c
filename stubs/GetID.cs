// Stand-in for the SD card ID readers of the device (two versions). There is no card reader here:
// no card ID is valid and the ID reads as "null", the value the callers treat as failure.
// The licence check that uses them stays in force.

namespace GetID_V01
{
    public class GetID
    {
        public bool CheckIDValided(string dsk)
        {
            return false;
        }

        public string GetStringCardID(string dsk)
        {
            return "null";
        }
    }
}

namespace GetID_V02
{
    public class GetID
    {
        public string GetStringCardID(string dsk)
        {
            return "null";
        }
    }
}
