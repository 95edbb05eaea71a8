/*
 * Orders games for non-generic sorts: first by start time when both games have one, then by names
 * read as integers, then by a culture-aware string comparison of the names.
 */
using System;
using System.Collections;

namespace BradeBex.Poker
{
    public class GameComparer : IComparer
    {
        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            Game game1 = x as Game;
            Game game2 = y as Game;
            // If either game has a zero-tick (default) start time, or the times are equal, the
            // comparison falls through to the name steps.
            if (0 < game1.StartTime.Ticks && 0 < game2.StartTime.Ticks)
            {
                if (game1.StartTime.Ticks < game2.StartTime.Ticks)
                    return -1;
                else if (game1.StartTime.Ticks > game2.StartTime.Ticks)
                    return 1;
            }

            int n1 = 0;
            int n2 = 0;
            // Example: names "9" and "10" give -1 here, while the final string comparison alone
            // would put "10" first.
            if (Int32.TryParse(game1.Name, out n1) &&
                Int32.TryParse(game2.Name, out n2))
            {
                if (n1 < n2)
                    return -1;
                else if (n1 > n2)
                    return 1;
            }
            return game1.Name.CompareTo(game2.Name);
        }

        #endregion
    }
}
