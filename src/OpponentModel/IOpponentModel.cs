namespace BradeBex.OpponentModel
{
    public interface IOpponentModel
    {
        string Name { get; }

        /// <summary>
        /// The share of hands (0 to 1) the player at playerIndex goes on with.
        /// </summary>
        double EstimateIncludeHandRange(IGame game, int playerIndex);
    }
}
