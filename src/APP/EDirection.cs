/*
 * Four directions as one enum, numbered from 0: Right, Left, Up, Down.
 */
namespace APP
{
	public enum EDirection {
		Right, Left, Up, Down
	}
}
