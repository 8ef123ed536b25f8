/*
 * Empty marker interface for moves, nested in the partial puzzle state class.
 */
namespace PRIREREN
{
    public partial class PuzzleState
    {
        public interface Move
        {
        }
    }
}
