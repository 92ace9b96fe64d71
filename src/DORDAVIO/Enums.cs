/*
 * Three enums for snap points, alignment and button states, each numbered from zero.
 */
namespace DORDAVIO
{
	public enum SnapType {
		TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight
	}

	public enum Alignment {
		Center, Left, Right
	}

	public enum ButtonStatus {
		Normal, Pressed, Disable
	}
}
