// Riktningen för en arrow action
public enum ActionDir
{
    RIGHT,
    LEFT,
    UP,
    DOWN
}
