using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace _GetStringIdioma
{
    /// <summary>
    /// The message table: one line per id, "id TAB Spanish TAB English", embedded as Mensajes.txt.
    /// Language 1 gives the English text, any other the Spanish one; an unknown id gives an empty string.
    /// </summary>
    public static class GetStringIdioma
    {
        private static Dictionary<int, string[]> tabla;

        public static string GetString(int idioma, int id)
        {
            if (tabla == null)
            {
                tabla = LoadTable(typeof(GetStringIdioma).Assembly, "Mensajes.txt");
            }
            return GetText(tabla, idioma, id);
        }

        /// <summary>
        /// Reads a tab-separated table embedded in an assembly.
        /// </summary>
        public static Dictionary<int, string[]> LoadTable(Assembly assembly, string resource)
        {
            Dictionary<int, string[]> table = new Dictionary<int, string[]>();
            using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] campos = line.Split('\t');
                    int id;
                    if (campos.Length == 3 && int.TryParse(campos[0], out id))
                    {
                        table[id] = new string[] { campos[1], campos[2] };
                    }
                }
            }
            return table;
        }

        public static string GetText(Dictionary<int, string[]> table, int idioma, int id)
        {
            string[] textos;
            if (!table.TryGetValue(id, out textos))
            {
                return string.Empty;
            }
            return idioma == 1 ? textos[1] : textos[0];
        }
    }
}
