/*
 * Three drag modes: None, BorderS and BorderV.
 */
namespace Cooperate.SSR
{
    internal enum PreDragMode
    { None, BorderS, BorderV }
}
