/*
 * Defines a set of named states, each with a fixed integer value.
 */
namespace _SelectItemFP
{ 
    /// <summary>
    /// Values have gaps, so casting an unlisted integer yields an unnamed value.
    /// </summary>
    public enum GestionMapStates { Inerte = 1, Open = 10, New = 11, Clone = 50, CloseMap = 51, QuitWithDelete = 91 };
}
