using System.Collections.Generic;
using BackInfoV10;
using _GetStringIdioma;

/// <summary>
/// The GPS screen's label table (Etiquetas.txt, embedded), in the language BackInfo.Idioma.
/// </summary>
public static class mensajes
{
    private static Dictionary<int, string[]> tabla;

    public static string GetMsn(int id)
    {
        if (tabla == null)
        {
            tabla = GetStringIdioma.LoadTable(typeof(mensajes).Assembly, "Etiquetas.txt");
        }
        return GetStringIdioma.GetText(tabla, BackInfo.Idioma, id);
    }
}
