using System.IO;

namespace _MapCsv
{
    /// <summary>
    /// The job's track log, folder/name.csv, one line a point.
    /// </summary>
    public class MapCsv
    {
        private readonly string carpeta;
        private StreamWriter archivo;

        public MapCsv(string pathWorks)
        {
            carpeta = pathWorks;
        }

        /// <summary>
        /// Starts name.csv empty and keeps it open.
        /// </summary>
        public void CreateNewWork(string name)
        {
            Abrir(name, false);
        }

        /// <summary>
        /// Opens name.csv to append to it.
        /// </summary>
        public void OpenFile(string name)
        {
            Abrir(name, true);
        }

        public void AddLine(string line)
        {
            archivo.WriteLine(line);
        }

        public void CloseFile()
        {
            if (archivo != null)
            {
                archivo.Dispose();
                archivo = null;
            }
        }

        private void Abrir(string name, bool append)
        {
            CloseFile();
            Directory.CreateDirectory(carpeta);
            archivo = new StreamWriter(Path.Combine(carpeta, name + ".csv"), append);
            archivo.AutoFlush = true;
        }
    }
}
