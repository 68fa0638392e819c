using System.Globalization;
using System.IO;
using TypesPoint;

namespace _InfoExtraShp
{
    /// <summary>
    /// The job's totals, kept in folder/name.lot.
    /// </summary>
    public class LoteData
    {
        public double Hectareas;
        /// <summary>Hours worked.</summary>
        public double Tiempo;
        public double SpeedMaxima;
        public double Fertilizante;
    }

    /// <summary>
    /// The job's position corrections, kept in folder/name.var.
    /// </summary>
    public class VariosData
    {
        public CPointF CorrectionAcum;
        public CPointF PointSpeedEdgeDelta;
    }

    /// <summary>
    /// The extra data of the jobs in a folder: one value a line, invariant culture.
    /// </summary>
    public class InfoExtra
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private readonly string carpeta;

        public LoteData Lote = new LoteData();
        public VariosData Varios = new VariosData();

        public InfoExtra(string pathWorks)
        {
            carpeta = pathWorks;
        }

        /// <summary>
        /// Reads name.lot; a missing file gives zeros.
        /// </summary>
        public void GetLoteFromFile(string name)
        {
            double[] v = Leer(name + ".lot", 4);
            Lote = new LoteData { Hectareas = v[0], Tiempo = v[1], SpeedMaxima = v[2], Fertilizante = v[3] };
        }

        /// <summary>
        /// Reads name.var; a missing file gives zeros.
        /// </summary>
        public void GetVariosFromFile(string name)
        {
            double[] v = Leer(name + ".var", 4);
            Varios = new VariosData
            {
                CorrectionAcum = new CPointF((float)v[0], (float)v[1]),
                PointSpeedEdgeDelta = new CPointF((float)v[2], (float)v[3])
            };
        }

        public void ResetLote()
        {
            Lote = new LoteData();
        }

        public void SaveLote(string name)
        {
            Escribir(name + ".lot", Lote.Hectareas, Lote.Tiempo, Lote.SpeedMaxima, Lote.Fertilizante);
        }

        public void SaveVarios(string name)
        {
            Escribir(name + ".var", Varios.CorrectionAcum.X, Varios.CorrectionAcum.Y, Varios.PointSpeedEdgeDelta.X, Varios.PointSpeedEdgeDelta.Y);
        }

        private double[] Leer(string file, int count)
        {
            string path = Path.Combine(carpeta, file);
            if (!File.Exists(path))
            {
                return new double[count];
            }
            return System.Array.ConvertAll(File.ReadAllLines(path), l => double.Parse(l, Inv));
        }

        private void Escribir(string file, params double[] valores)
        {
            Directory.CreateDirectory(carpeta);
            File.WriteAllLines(Path.Combine(carpeta, file), System.Array.ConvertAll(valores, v => v.ToString("R", Inv)));
        }
    }
}
