/*
 * Two internal enums: four RLEMode states, and PsdLoadMode's Normal or ErrorSkip.
 */
namespace PsdConvert {
	internal enum RLEMode { Ready, Count, Zero, ZeroCount }
	internal enum PsdLoadMode { Normal, ErrorSkip }
}
