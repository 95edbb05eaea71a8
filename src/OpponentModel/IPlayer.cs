namespace BradeBex.OpponentModel
{
    /// <summary>
    /// A player as an opponent model sees it. FirstBet is what the player has put in the pot,
    /// 0 when it folded or has not acted.
    /// </summary>
    public interface IPlayer
    {
        string Name { get; }

        int Stack { get; }

        int FirstBet { get; set; }

        int AmountWon { get; }

        string HoleCardsString { get; }
    }
}
