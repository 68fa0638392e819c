// Stand-in for the old licence key check: it always refuses.

namespace CheckKeyOld_V00
{
    public class CheckKeyOld
    {
        public bool CheckKey(string key)
        {
            return false;
        }
    }
}
