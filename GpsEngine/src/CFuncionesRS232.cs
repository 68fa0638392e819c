using System;

namespace _FuncionesRS232
{
    /// <summary>
    /// NMEA checksums of the sentences read from the GPS port or the simulator file.
    /// </summary>
    public static class CFuncionesRS232
    {
        /// <summary>
        /// XOR of the characters between '$' and '*', as two upper-case hex digits.
        /// </summary>
        public static string ChecksumNMEAGenerar(string sentence)
        {
            int fin = sentence.IndexOf('*');
            byte suma = 0;
            for (int i = sentence.IndexOf('$') + 1; i < fin; i++)
            {
                suma ^= (byte)sentence[i];
            }
            return suma.ToString("X2");
        }

        /// <summary>
        /// The two hex digits after '*' (a trailing '\r' is ignored); throws when they are missing.
        /// </summary>
        public static byte ChecksumNMEAExtract(string sentence)
        {
            int i = sentence.IndexOf('*');
            if (i < 0)
            {
                throw new FormatException("NMEA sentence without checksum: " + sentence);
            }
            return Convert.ToByte(sentence.Substring(i + 1, 2), 16);
        }
    }
}
