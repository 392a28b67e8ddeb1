// One step of a class's walk path (ClassPath). No code names a value: they come from the inspector data.
public enum Direction
{
}
