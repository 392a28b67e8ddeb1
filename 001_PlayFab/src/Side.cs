// The player's side. Its int is a column step toward the enemy, an id sign and a direction input.
public enum Side
{
	LEFT = 1,
	RIGHT = -1
}
