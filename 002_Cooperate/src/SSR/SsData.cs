
/*
 * Holds one PsdBox and one RouteBox, each created once with the instance.
 */
namespace Cooperate.SSR {
	//	正のデータ
	public class SsData {

		internal PsdBox Pox { get; } = new PsdBox();
		internal RouteBox Rox { get; } = new RouteBox();
	}
}
