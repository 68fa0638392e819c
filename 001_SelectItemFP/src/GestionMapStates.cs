using _InterfazFP; 
using _MaterialesFP; 
using _Generic_Items;
using _OpenEditGenericItems;
using _MapCommonInterfaces;
using _FileConfig30;
using _MercatorProj;
using _TVectorGraf;
using _TPoint;
using _ManagementConsole;
using _DataBaseCache;  
using _MapJob; 
using Manage_Dir;
using RegisterMapInProjSpace;
using VectorsCreateTOC;
using _FinalTools; 
using _statistics2;

namespace _SelectItemFP
{ 
    /// <summary>
    /// No member equals 0, so an unassigned GestionMapStates field holds an unnamed value.
    /// </summary>
    public enum GestionMapStates { Inerte = 1, Open = 10, New = 11, Clone = 50, CloseMap = 51, QuitWithDelete = 91 };
}
