/*
 * Holds the main view's map, dot grid and two selection states, each created once.
 */
using GeneralR; 

namespace Cooperate.SSR;

internal class LocalPoints
{
    internal MainMapData AllMap { get; } = new();

    internal SsDotData Dot { get; } = new();

    internal SelectData OnSelect { get; } = new();
    internal SelectData ClickSelect { get; } = new();
}
