// One step of a class's walk path (ClassPath, inspector data), taken by BoardManager.moveToNextWayPoint.
// FORWARD and BACK go along the lane toward and away from the enemy ((int)side is the column step),
// UP and DOWN change lane (x - 1 and x + 1). FORWARD is 0, so a step left at its default walks ahead.
public enum Direction
{
	FORWARD,
	BACK,
	UP,
	DOWN
}
