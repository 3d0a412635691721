/*
 * Groups one control's working state into six holder objects, created with it and reached by
 * sections through SsSection.
 */
namespace Cooperate.SSR {
	internal class SsLocal {

		internal LocalPoints Points { get; } = new LocalPoints();
		internal DragModeData Drag { get; } = new DragModeData();
		internal RightData Right { get; } = new RightData();
		internal LocalCipe Cipe { get; } = new LocalCipe();
		internal LocalPanels Panels { get; } = new LocalPanels();
		internal LocalControls Controls { get; } = new LocalControls();
	}
}
