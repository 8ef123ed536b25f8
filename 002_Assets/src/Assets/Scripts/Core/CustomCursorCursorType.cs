/// <summary>
/// Indexes of the cursor textures (CustomCursor.Textures)
/// </summary>
public partial class CustomCursor
{
    public static class CursorType
    {
        public const int Normal = 0;
        public const int Grip = 1;
    }
}
