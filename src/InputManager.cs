// The input names PlayerMovement reads.
public class InputManager
{
    public const string X = "X";
    public const string Y = "Y";
    public const string LHOR = "Horizontal";
    public const string LVER = "Vertical";
}
