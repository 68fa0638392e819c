using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TypesPoint;

namespace _Gps
{
    /// <summary>
    /// The receiver's data: NMEA sentences in; speed, heading, time and the position in metres
    /// relative to the job's reference point (UTM on WGS84, X east, Y north) out.
    /// </summary>
    public static class Gps
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] TiposFix = { "No fix", "GPS", "DGPS", "PPS", "RTK", "Float", "DR", "Manual", "Sim" };

        // Receiver
        public static bool IsSignAvailable;
        public static string TypeSignAvailable = "";
        public static int NumberOfGpsUsed;
        public static string HorizontalDilutionPresicion = "";
        public static int TimeHora;
        public static int TimeMin;
        public static int TimeSeg;
        public static int TimeDia;
        public static int TimeMes;
        public static int TimeAnio;
        /// <summary>Heading in degrees (0 = north, clockwise), averaged over GradesAverageCount.</summary>
        public static double Grados;
        public static int SpeedAverageCount = 1;
        public static int GradesAverageCount = 1;
        private static readonly List<double> velocidades = new List<double>();
        private static readonly List<double> rumbos = new List<double>();
        private static float velocidad;

        // Position
        public static CPointF PointCurrentGradesAbolute;
        public static CPointF PointCurrentUtmRelativeFiltered;
        public static CPointF CorrectionAcum;
        public static CPointF PointSpeedEdgeDelta;
        public static float PointOffsetAntenaX;
        public static float PointOffsetAntenaY;
        public static bool FiltroSpeedCeroEnable;
        public static float SpeedUmbralMin;
        public static bool ReferenceActive;
        public static bool ReferenceDistanceOk = true;
        public static float DistanceOutReference = 20;
        private static double latitud;
        private static double longitud;
        private static CPointF referencia;
        private static bool hayPunto;
        private static bool parado;

        // Guide
        public static CPointF GuiePointA;
        public static CPointF GuiePointB;
        public static double DistanciaBar;
        public static bool SignBar;
        private static float guiaGrados;

        // Simulator and job state
        public static string PathWorks;
        public static StreamReader StreamReaderSimulator;
        public static bool SimulatorEnable;
        public static bool SimulatorEventEndFile;
        public static bool SimulatorAutoRef;
        public static int SimulatorMsnCount;
        public static bool PlayMapeo;
        public static int Apertura;
        public static float AnchoLabor;

        /// <summary>
        /// Speed in km/h, averaged over SpeedAverageCount; 0 while the speed-zero filter holds the point.
        /// </summary>
        public static float Speed
        {
            get { return parado ? 0 : velocidad; }
        }

        /// <summary>
        /// Reference point in degrees (X longitude, Y latitude). A new one is taken at the next fix as is.
        /// </summary>
        public static CPointF PointReferenceGrade
        {
            get { return referencia; }
            set
            {
                referencia = value;
                hayPunto = false;
            }
        }

        /// <summary>
        /// Adds to CorrectionAcum; the current point moves with it.
        /// </summary>
        public static CPointF Correction
        {
            set
            {
                CorrectionAcum = new CPointF(CorrectionAcum.X + value.X, CorrectionAcum.Y + value.Y);
                PointCurrentUtmRelativeFiltered = new CPointF(PointCurrentUtmRelativeFiltered.X - value.X, PointCurrentUtmRelativeFiltered.Y - value.Y);
            }
        }

        public static void ProcessMsnRMC(string s)
        {
            string[] f = Campos(s);
            if (f[2] != "A")
            {
                IsSignAvailable = false;
                return;
            }
            double lat = Coordenada(f[3], f[4], "N", "S");
            double lon = Coordenada(f[5], f[6], "E", "W");
            double kmh = double.Parse(f[7], Inv) * 1.852;
            int hora = int.Parse(f[1].Substring(0, 2), Inv);
            int min = int.Parse(f[1].Substring(2, 2), Inv);
            int seg = int.Parse(f[1].Substring(4, 2), Inv);
            int dia = int.Parse(f[9].Substring(0, 2), Inv);
            int mes = int.Parse(f[9].Substring(2, 2), Inv);
            int anio = 2000 + int.Parse(f[9].Substring(4, 2), Inv);

            IsSignAvailable = true;
            TimeHora = hora;
            TimeMin = min;
            TimeSeg = seg;
            TimeDia = dia;
            TimeMes = mes;
            TimeAnio = anio;
            latitud = lat;
            longitud = lon;
            PointCurrentGradesAbolute = new CPointF((float)lon, (float)lat);
            Movimiento(f[8], kmh);
            Posicion();
        }

        /// <summary>
        /// Course and km/h; a sentence without a speed (no fix) changes nothing.
        /// </summary>
        public static void ProcessMsnVTG(string s)
        {
            string[] f = Campos(s);
            if (f[7].Length > 0)
            {
                Movimiento(f[1], double.Parse(f[7], Inv));
            }
        }

        /// <summary>
        /// Fix quality (a fix makes the signal available), satellites in use and HDOP.
        /// </summary>
        public static void ProcessMsnGGA(string s)
        {
            string[] f = Campos(s);
            int calidad = int.Parse(f[6], Inv);
            int satelites = f[7].Length > 0 ? int.Parse(f[7], Inv) : 0;
            TypeSignAvailable = TiposFix[calidad];
            IsSignAvailable = calidad > 0;
            NumberOfGpsUsed = satelites;
            HorizontalDilutionPresicion = f[8];
        }

        public static void ProcessMsnGSA(string s)
        {
            HorizontalDilutionPresicion = Campos(s)[16];
        }

        /// <summary>
        /// UTM of the current point less UTM of the reference, in metres, in the reference's zone.
        /// </summary>
        public static CPointF ProcessPosition()
        {
            double meridiano = Math.Floor((referencia.X + 180.0) / 6) * 6 - 177;
            double e0, n0, e1, n1;
            Utm(referencia.Y, referencia.X, meridiano, out e0, out n0);
            Utm(latitud, longitud, meridiano, out e1, out n1);
            return new CPointF((float)(e1 - e0), (float)(n1 - n0));
        }

        public static void SetPointReference()
        {
            PointReferenceGrade = PointCurrentGradesAbolute;
            ReferenceActive = true;
            ReferenceDistanceOk = true;
            Posicion();
        }

        public static void UpdatePointEach3Sencod()
        {
            CPointF p = ProcessPosition();
            ReferenceDistanceOk = Math.Sqrt(p.X * p.X + p.Y * p.Y) <= DistanceOutReference * 1000;
        }

        public static void LoadNewRect(CPointF a, CPointF b, float g, float r)
        {
            GuiePointA = a;
            GuiePointB = b;
            guiaGrados = g;
        }

        /// <summary>
        /// DistanciaBar: signed distance from p to the line A-B, positive right of A to B (NaN when A = B).
        /// </summary>
        public static void UpdateDistanceToRectAB0(CPointF p)
        {
            double dx = GuiePointB.X - GuiePointA.X;
            double dy = GuiePointB.Y - GuiePointA.Y;
            DistanciaBar = ((p.X - GuiePointA.X) * dy - (p.Y - GuiePointA.Y) * dx) / Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// SignBar: the heading is within 90 degrees of the guide's A to B.
        /// </summary>
        public static void GetSignDirection()
        {
            SignBar = Math.Cos((Grados - guiaGrados) * Math.PI / 180) > 0;
        }

        /// <summary>
        /// Opens PathWorks/name.txt; false when it is missing. reset also zeroes SimulatorMsnCount.
        /// </summary>
        public static bool LoadFileForSimulator(string name, bool reset)
        {
            string path = Path.Combine(PathWorks, name + ".txt");
            SimulatorEnable = File.Exists(path);
            if (SimulatorEnable)
            {
                if (StreamReaderSimulator != null)
                {
                    StreamReaderSimulator.Dispose();
                }
                StreamReaderSimulator = new StreamReader(path);
                if (reset)
                {
                    SimulatorMsnCount = 0;
                }
            }
            return SimulatorEnable;
        }

        public static void ResetSimulator()
        {
            StreamReaderSimulator.BaseStream.Position = 0;
            StreamReaderSimulator.DiscardBufferedData();
            SimulatorMsnCount = 0;
            SimulatorEventEndFile = false;
        }

        public static void GetInfoStreamSimulator(out long position, out long length)
        {
            position = StreamReaderSimulator.BaseStream.Position;
            length = StreamReaderSimulator.BaseStream.Length;
        }

        /// <summary>
        /// The fields of a sentence, without its checksum.
        /// </summary>
        private static string[] Campos(string s)
        {
            return s.Split('*')[0].Split(',');
        }

        /// <summary>
        /// ddmm.mmmm (or dddmm.mmmm) and its hemisphere as signed decimal degrees.
        /// </summary>
        private static double Coordenada(string valor, string hemisferio, string positivo, string negativo)
        {
            if (hemisferio != positivo && hemisferio != negativo)
            {
                throw new FormatException("NMEA hemisphere: " + hemisferio);
            }
            double v = double.Parse(valor, Inv);
            double grados = Math.Floor(v / 100);
            grados += (v - grados * 100) / 60;
            return hemisferio == negativo ? -grados : grados;
        }

        /// <summary>
        /// Adds a course (an empty field keeps the heading) and a speed in km/h to their averages.
        /// </summary>
        private static void Movimiento(string curso, double kmh)
        {
            double rumbo = curso.Length > 0 ? double.Parse(curso, Inv) : double.NaN;
            Agregar(velocidades, kmh, SpeedAverageCount);
            velocidad = (float)velocidades.Average();
            if (!double.IsNaN(rumbo))
            {
                Agregar(rumbos, rumbo * Math.PI / 180, GradesAverageCount);
                double g = Math.Atan2(rumbos.Sum(Math.Sin), rumbos.Sum(Math.Cos)) * 180 / Math.PI;
                Grados = g < 0 ? g + 360 : g;
            }
        }

        private static void Agregar(List<double> lista, double valor, int cuenta)
        {
            lista.Add(valor);
            while (lista.Count > cuenta)
            {
                lista.RemoveAt(0);
            }
        }

        /// <summary>
        /// The filtered point: position plus the antenna offset turned by the heading, less the
        /// corrections. While stopped it holds still; when moving again the gap goes into PointSpeedEdgeDelta.
        /// </summary>
        private static void Posicion()
        {
            CPointF p = ProcessPosition();
            double r = Grados * Math.PI / 180;
            float x = (float)(p.X + PointOffsetAntenaX * Math.Cos(r) + PointOffsetAntenaY * Math.Sin(r)) - CorrectionAcum.X - PointSpeedEdgeDelta.X;
            float y = (float)(p.Y - PointOffsetAntenaX * Math.Sin(r) + PointOffsetAntenaY * Math.Cos(r)) - CorrectionAcum.Y - PointSpeedEdgeDelta.Y;
            bool quieto = FiltroSpeedCeroEnable && velocidad < SpeedUmbralMin;
            if (hayPunto && (quieto || parado))
            {
                if (!quieto)
                {
                    PointSpeedEdgeDelta = new CPointF(PointSpeedEdgeDelta.X + x - PointCurrentUtmRelativeFiltered.X,
                        PointSpeedEdgeDelta.Y + y - PointCurrentUtmRelativeFiltered.Y);
                }
            }
            else
            {
                PointCurrentUtmRelativeFiltered = new CPointF(x, y);
            }
            parado = quieto;
            hayPunto = true;
        }

        /// <summary>
        /// Transverse Mercator on WGS84 with the UTM scale, about the given central meridian
        /// (no false easting or northing: only differences are used).
        /// </summary>
        private static void Utm(double latGrados, double lonGrados, double meridiano, out double este, out double norte)
        {
            const double a = 6378137.0, f = 1 / 298.257223563, k0 = 0.9996;
            double e2 = f * (2 - f), e4 = e2 * e2, e6 = e4 * e2, ep2 = e2 / (1 - e2);
            double fi = latGrados * Math.PI / 180;
            double sin = Math.Sin(fi), cos = Math.Cos(fi), tan = Math.Tan(fi);
            double n = a / Math.Sqrt(1 - e2 * sin * sin);
            double t = tan * tan;
            double c = ep2 * cos * cos;
            double A = (lonGrados - meridiano) * Math.PI / 180 * cos;
            double m = a * ((1 - e2 / 4 - 3 * e4 / 64 - 5 * e6 / 256) * fi
                - (3 * e2 / 8 + 3 * e4 / 32 + 45 * e6 / 1024) * Math.Sin(2 * fi)
                + (15 * e4 / 256 + 45 * e6 / 1024) * Math.Sin(4 * fi)
                - 35 * e6 / 3072 * Math.Sin(6 * fi));
            este = k0 * n * (A + (1 - t + c) * Math.Pow(A, 3) / 6
                + (5 - 18 * t + t * t + 72 * c - 58 * ep2) * Math.Pow(A, 5) / 120);
            norte = k0 * (m + n * tan * (A * A / 2 + (5 - t + 9 * c + 4 * c * c) * Math.Pow(A, 4) / 24
                + (61 - 58 * t + t * t + 600 * c - 330 * ep2) * Math.Pow(A, 6) / 720));
        }
    }
}
