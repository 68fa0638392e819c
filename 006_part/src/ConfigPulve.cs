using System.IO;
using System.Windows.Forms;
using BackInfoV10;

namespace _ConfigPulve
{
    /// <summary>
    /// The equipment settings, and the guide type the open job takes. The antenna list holds the GPS receiver (0) and one simulator per
    /// recording n.txt found in the named folder beside the program (type 4 + n).
    /// </summary>
    public class ConfigPulve : SettingsForm
    {
        public ConfigPulve(string name)
            : base("Config", new string[] { "AnchoLabor", "SectionsToUse", "SectionsCount", "SectionsLength",
                "TypeAntena", "PortAntenaNumber", "PortAntenaSpeed", "OffsetAntenaY", "TypeOfGuie", "Idioma",
                "ToUpdateApplication", "ToRunGpsCar" })
        {
            ComboBox lista = new ComboBox();
            lista.DropDownStyle = ComboBoxStyle.DropDownList;
            lista.Items.Add("0 GPS");
            string folder = Path.Combine(BackInfo.PathRunApplication, name);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.txt"))
                {
                    int n;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(file), out n))
                    {
                        lista.Items.Add((4 + n) + " " + name + "/" + Path.GetFileName(file));
                    }
                }
            }
            foreach (string item in lista.Items)
            {
                if (item.Split(' ')[0] == BackInfo.TypeAntena.ToString())
                {
                    lista.SelectedItem = item;
                }
            }
            Control texto = Editores["TypeAntena"];
            lista.Bounds = texto.Bounds;
            Controls.Remove(texto);
            Controls.Add(lista);
            Editores["TypeAntena"] = lista;
        }
    }
}
