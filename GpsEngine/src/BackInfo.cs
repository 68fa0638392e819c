/*
 * Holds the program's settings as public static fields. The static constructor fills them with
 * factory values, and GetInfoFromRegistry can then overwrite them with kept values. Guardados
 * picks the fields to keep by reflection, so a new public static field is saved and read with no
 * other change, as long as ToText and FromText can convert its type. SaveToRegistry writes each
 * field as text through ToText. GetInfoFromRegistry parses each value it finds back through
 * FromText, by the field's declared type. ConvertStringColorToInt turns the colour strings into
 * ARGB ints.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;
using TypesPoint;

namespace BackInfoV10
{
    /// <summary>
    /// The program's settings. Each field is kept in the registry under
    /// HKEY_CURRENT_USER\Software\BackInfoV10, one value named like it, as invariant-culture text
    /// (arrays comma-joined). PathRunApplication and PathWorks are set by the program and not kept.
    /// </summary>
    public static class BackInfo
    {
        /// <summary>
        /// Private and constant, so the public-static filter in Guardados never picks it up as a
        /// setting.
        /// </summary>
        private const string RegistryKey = @"Software\BackInfoV10";

        /// <summary>
        /// Neither path is set in ValoresFabrica, so each stays null until the program assigns it.
        /// </summary>
        public static string PathRunApplication;
        public static string PathWorks;

        /// <summary>
        /// Passed as the language to the message tables: 1 selects the second (English) column, and
        /// any other value, such as the factory 0, the first.
        /// </summary>
        public static int Idioma;
        public static string DriveSD;
        public static string DriveUSB;
        public static string DSK;
        public static string FileToJob;
        public static bool ToUpdateApplication;
        public static bool ToRunGpsCar;

        // Equipment
        public static double AnchoLabor;
        public static bool SectionsToUse;
        public static int SectionsCount;
        public static double[] SectionsLength;
        public static float SectionsOverPorcent;
        public static bool SectionsEnablePaint;
        public static double OffsetAntenaY;
        public static int TypeAntena;
        public static string PortAntenaNumber;
        public static int PortAntenaSpeed;

        // Dose and tank
        public static bool TypeDosis;
        public static float VariDosisManual;
        public static float LevelTank;

        // Work
        public static bool EnabledMapJob;
        public static bool PlayStopAutoEnable;
        public static bool SeedSpeedModoManual;
        public static bool FilterSpeedZeroEnable;
        public static double SpeedUmbralMin;
        public static int SpeedAverageCount;
        public static int GradesAverageCount;
        public static int iApertura;
        public static double DistanceOutReference;
        public static bool ShpJobToReferenceToGps;
        public static bool SimulatorContinue;
        public static bool SimulatorAutoRef;
        public static bool EnableInfoFabricante;
        public static bool EnableInfoSaveFile;
        public static bool EnableKeyOtherConf;
        public static double HoraAjusteGPS;
        public static double HoraAjusteDevice;
        public static bool HoraToUpdateDevice;

        // Map
        public static double Zoom;
        public static double ZoomPerimetro;
        public static float DesDistanceRectToPoint;
        public static double DesAngular;
        public static float DistanceMinimumTwoPoint;
        public static float DistanceMaximumTwoPoint;
        /// <summary>
        /// Colour settings are "A,R,G,B" strings, turned into ints by ConvertStringColorToInt.
        /// </summary>
        public static string ColorNoZolapado;
        public static string ColorPalygonInProcess;
        public static float FactorSolapamiento;
        public static double FactorAjusteDiscriminacion;
        public static float MapShpAlfa;
        public static int TypeOfZolapamiento;
        public static float SoftTurnFactor;
        public static int SoftTurnCount;

        // Guides
        public static TypeCuves TypeOfGuie;
        public static double ExtendRectaAB;
        public static double GuiaCurvaAnchoLinea;
        public static string GuiaCurvaColorLinea;
        public static bool GuiaCurvaZoomInfo;
        public static double GuiaHeadAnchoLinea;
        public static string GuiaHeadColorLinea;
        public static bool GuiaHeadZoomInfo;
        public static double GuiaLineaAnchoLinea;
        public static string GuiaLineaColorLinea;
        public static bool GuiaLineaZoomInfo;
        public static double GuiaParallelAnchoLinea;
        public static string GuiaParallelColorLinea;
        public static bool GuiaParallelZoomInfo;
        public static float UmbralCurveDistanceToRect;
        public static float UmbralCurveDistanceToPointMin;
        public static float UmbralCurveDistanceToPointMax;
        public static float UmbralCurveGradesToRect;
        public static float UmbralHeadDistanceToRect;
        public static float UmbralHeadDistanceToPointMin;
        public static float UmbralHeadDistanceToPointMax;
        public static float UmbralHeadGradesToRect;
        public static float GuieCorrectionA;
        public static float GuieCorrectionB;
        public static bool GuieModoA;
        public static bool GuieModoB;
        public static bool GuieModoC;
        public static double GuieControlDoubleA;
        public static double GuieControlDoubleB;
        public static double GuieControlDoubleC;

        // Machine and light bar
        public static string MachineColorTractor;
        public static string MachineColorTriangle;
        public static string MachineColorBar;
        public static float MachineAlfaTractor;
        public static float MachineAlfaTriangle;
        public static float MachineAlfaBar;
        public static int iCmPorLedF;
        public static bool ModoTrabajoBarra;

        // Timers, in ticks of TimerPatron milliseconds
        public static int TimerPatron;
        public static int TimerRMCandVTG;
        public static int TimerBar;
        public static int TimerShp;
        public static int TimerSaveMapshp;

        /// <summary>
        /// Runs before the first use of the class, so each field holds its factory value even when
        /// the registry key or one of its values is absent.
        /// </summary>
        static BackInfo()
        {
            ValoresFabrica();
        }

        /// <summary>
        /// The GPS port: the same setting as PortAntenaNumber.
        /// </summary>
        public static string PortAntenaNumberEx
        {
            get { return PortAntenaNumber; }
        }

        /// <summary>
        /// The GPS port's speed: the same setting as PortAntenaSpeed.
        /// </summary>
        public static int PortAntenaSpeedEx
        {
            get { return PortAntenaSpeed; }
        }

        /// <summary>
        /// Factory values.
        /// </summary>
        public static void ValoresFabrica()
        {
            // Resets every kept field but leaves the two paths as they are.
            Idioma = 0;
            DriveSD = @"\Storage Card";
            DriveUSB = @"\USB Disk";
            DSK = "DSK1:";
            FileToJob = string.Empty;
            ToUpdateApplication = false;
            ToRunGpsCar = false;

            AnchoLabor = 12;
            SectionsToUse = false;
            SectionsCount = 3;
            // A new array each call, so an array taken before a reset keeps its old lengths. The
            // factory lengths 4 + 4 + 4 add up to the 12-metre AnchoLabor.
            SectionsLength = new double[] { 4, 4, 4 };
            SectionsOverPorcent = 50;
            SectionsEnablePaint = true;
            OffsetAntenaY = 0;
            TypeAntena = 0;
            PortAntenaNumber = "COM3";
            PortAntenaSpeed = 19200;

            TypeDosis = true;
            VariDosisManual = 100;
            LevelTank = 0;

            EnabledMapJob = true;
            PlayStopAutoEnable = false;
            SeedSpeedModoManual = false;
            FilterSpeedZeroEnable = true;
            SpeedUmbralMin = 1;
            SpeedAverageCount = 3;
            GradesAverageCount = 3;
            iApertura = 0;
            DistanceOutReference = 20;
            ShpJobToReferenceToGps = false;
            SimulatorContinue = false;
            SimulatorAutoRef = true;
            EnableInfoFabricante = false;
            EnableInfoSaveFile = false;
            EnableKeyOtherConf = true;
            HoraAjusteGPS = 0;
            HoraAjusteDevice = 0;
            HoraToUpdateDevice = false;

            Zoom = 46.8;
            ZoomPerimetro = 1;
            DesDistanceRectToPoint = 0.2f;
            DesAngular = 2;
            DistanceMinimumTwoPoint = 1;
            DistanceMaximumTwoPoint = 30;
            ColorNoZolapado = "255,0,170,0";
            ColorPalygonInProcess = "255,0,120,255";
            FactorSolapamiento = 0.5f;
            FactorAjusteDiscriminacion = 1;
            MapShpAlfa = 0.6f;
            TypeOfZolapamiento = 0;
            SoftTurnFactor = 1;
            SoftTurnCount = 3;

            TypeOfGuie = TypeCuves.ABlined;
            ExtendRectaAB = 1000;
            GuiaCurvaAnchoLinea = 2;
            GuiaCurvaColorLinea = "255,0,0,255";
            GuiaCurvaZoomInfo = false;
            GuiaHeadAnchoLinea = 2;
            GuiaHeadColorLinea = "255,255,128,0";
            GuiaHeadZoomInfo = false;
            GuiaLineaAnchoLinea = 2;
            GuiaLineaColorLinea = "255,0,0,255";
            GuiaLineaZoomInfo = false;
            GuiaParallelAnchoLinea = 2;
            GuiaParallelColorLinea = "255,255,0,0";
            GuiaParallelZoomInfo = false;
            UmbralCurveDistanceToRect = 0.5f;
            UmbralCurveDistanceToPointMin = 2;
            UmbralCurveDistanceToPointMax = 30;
            UmbralCurveGradesToRect = 3;
            UmbralHeadDistanceToRect = 0.5f;
            UmbralHeadDistanceToPointMin = 2;
            UmbralHeadDistanceToPointMax = 30;
            UmbralHeadGradesToRect = 3;
            GuieCorrectionA = 0;
            GuieCorrectionB = 0;
            GuieModoA = false;
            GuieModoB = false;
            GuieModoC = false;
            GuieControlDoubleA = 0;
            GuieControlDoubleB = 0;
            GuieControlDoubleC = 0;

            MachineColorTractor = "255,0,128,0";
            MachineColorTriangle = "255,255,255,0";
            MachineColorBar = "255,255,0,0";
            MachineAlfaTractor = 0.9f;
            MachineAlfaTriangle = 0.9f;
            MachineAlfaBar = 0.7f;
            iCmPorLedF = 15;
            ModoTrabajoBarra = false;

            // With 100 ms ticks, TimerRMCandVTG 4 is 400 ms and TimerSaveMapshp 600 is 60 s.
            TimerPatron = 100;
            TimerRMCandVTG = 4;
            TimerBar = 1;
            TimerShp = 1;
            TimerSaveMapshp = 600;
        }

        /// <summary>
        /// The settings kept in the registry: every public static field but the two paths.
        /// </summary>
        private static FieldInfo[] Guardados()
        {
            // GetFields with Public | Static returns only fields, so the Ex properties and the
            // private constant are not included; the two paths are removed by name.
            return Array.FindAll(typeof(BackInfo).GetFields(BindingFlags.Public | BindingFlags.Static),
                f => f.Name != "PathRunApplication" && f.Name != "PathWorks");
        }

        /// <summary>
        /// Reads every setting; a value missing from the registry keeps the current one.
        /// </summary>
        public static void GetInfoFromRegistry()
        {
            // Opened read-only; null when the key does not exist yet, such as before any
            // SaveToRegistry, and then every field keeps its current value.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey))
            {
                if (key == null)
                {
                    return;
                }
                foreach (FieldInfo field in Guardados())
                {
                    // Values are written as strings by SaveToRegistry; a value of any other
                    // registry kind gives null here and is skipped.
                    string text = key.GetValue(field.Name) as string;
                    if (text != null)
                    {
                        // Parsed by the field's declared type. A text that does not parse throws
                        // out of the loop, leaving the fields read before it already changed.
                        field.SetValue(null, FromText(field.FieldType, text));
                    }
                }
            }
        }

        public static void SaveToRegistry()
        {
            // CreateSubKey opens the key or creates it, so the first save also makes the key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKey))
            {
                foreach (FieldInfo field in Guardados())
                {
                    // Overwrites each setting's value; values in the key whose names match no
                    // field are left as they are.
                    key.SetValue(field.Name, ToText(field.GetValue(null)));
                }
            }
        }

        /// <summary>
        /// A setting as it is kept: invariant-culture text, arrays comma-joined.
        /// </summary>
        public static string ToText(object value)
        {
            // Arrays are checked first because Convert.ToString on an array would return its type
            // name rather than its values.
            double[] array = value as double[];
            if (array != null)
            {
                return string.Join(",", Array.ConvertAll(array, v => v.ToString(CultureInfo.InvariantCulture)));
            }
            // Invariant culture keeps '.' as the decimal separator, so 46.8 is written "46.8" in
            // any locale and never clashes with the comma that joins array items. Bools come out
            // as "True" or "False", enums as their names.
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// A setting of the given type read back from its text.
        /// </summary>
        public static object FromText(Type type, string text)
        {
            // Checked in order: double[] first, then enums, then everything else through
            // ChangeType.
            if (type == typeof(double[]))
            {
                // "4,4,4" gives {4, 4, 4}. The empty case is handled apart because splitting ""
                // gives one empty piece, which double.Parse would reject; an empty array writes ""
                // and reads back empty.
                return text.Length == 0 ? new double[0] : Array.ConvertAll(text.Split(','), v => double.Parse(v, CultureInfo.InvariantCulture));
            }
            if (type.IsEnum)
            {
                // Reads the name written by ToText, for example "ABlined"; the match is
                // case-sensitive.
                return Enum.Parse(type, text);
            }
            // Covers bool, int, float, double and string; a string field reads back as the text
            // itself.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A colour kept as "A,R,G,B" text, as the ARGB int of Color.FromArgb.
        /// </summary>
        public static int ConvertStringColorToInt(string color)
        {
            // Needs four comma-separated parts in alpha, red, green, blue order; fewer parts
            // throw, and Color.FromArgb throws for a part outside 0 to 255.
            string[] parts = color.Split(',');
            // For example, "255,0,170,0" gives 0xFF00AA00, which as an int is -16733696.
            return Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3])).ToArgb();
        }
    }
}
