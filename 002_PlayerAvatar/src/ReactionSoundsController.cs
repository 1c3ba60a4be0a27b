/*
 * Counts each player's jumps and hits and plays a reaction sound on every fifth of either.
 */
using System.Collections.Generic;
using PlayerAvatar;

public class ReactionSoundsController
{
    /// <summary>
    /// Counts return to zero when they reach this, so each player hears the sound on their 5th,
    /// 10th, 15th jump and, separately, on their 5th, 10th, 15th hit.
    /// </summary>
    private const int ACTIONS_PER_REACTION = 5;

    private Dictionary<int, int> jumps = new Dictionary<int, int>();
    private Dictionary<int, int> hits = new Dictionary<int, int>();

    public void CountJump(Player player)
    {
        Count(jumps, player, "snd_reaction_jump");
    }

    public void CountHit(Player player)
    {
        Count(hits, player, "snd_reaction_hit");
    }

    private void Count(Dictionary<int, int> counts, Player player, string reactionSound)
    {
        int count;
        // An unseen player Id leaves count at 0, so that player's first action stores 1.
        counts.TryGetValue(player.Id, out count);
        count++;
        if (count >= ACTIONS_PER_REACTION)
        {
            count = 0;
            Singleton<AudioController>.instance.Play(reactionSound);
        }
        // The zero after a reset is stored too, so the next cycle starts again from 1.
        counts[player.Id] = count;
    }
}
