/*
 * Shared list of tiles, whose order is the order in which they fill the grid.
 */
using System.Collections.Generic;

namespace Cooperate.FS {
	internal class FsData {
		internal List<OneFile> List = new List<OneFile>();
	}
}
