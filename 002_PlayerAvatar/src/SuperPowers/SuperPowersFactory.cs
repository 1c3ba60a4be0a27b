/*
 * Turns a power type and level into a new power instance. It fetches the type's base data list
 * from SuperPowerDataManager, takes the entry for the level, casts it to the type's data class and
 * passes its fields to that power's constructor. Creating a power also starts it, because the
 * constructors register listeners, spawn objects and play sounds. A missing data list logs an
 * error and returns null, and an unlisted type gets an EmptyPower.
 */
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public static class SuperPowersFactory
    {
        public static ISuperPower CreateSuperPower(SuperPower powerType, int level, Player player)
        {
            // This check comes before the switch, so even AdditionalBall, which reads no level
            // data, needs a data list.
            var superPowerList = SuperPowerDataManager.instance.GetBaseSuperPowerList(powerType);
            if (superPowerList == null)
            {
                Debug.LogError("Empty Super Power Data For: " + powerType.ToString());
                return null;
            }

            switch (powerType)
            {
                case SuperPower.FireBall:
                    // The as cast gives null if the entry for this level is some other data class.
                    var fireballData = superPowerList.GetLevel(level) as FireballData;
                    return new FireBallSuperPower(player, fireballData.stunTime);
                case SuperPower.FakeBalls:
                    var fakeBallData = superPowerList.GetLevel(level) as FakeBallsData;
                    return new FakeBallsSuperPower(player, fakeBallData.numberOfBalls, fakeBallData.durationTime);
                case SuperPower.VanishingBall:
                    var vanishingBallData = superPowerList.GetLevel(level) as VanishingBallData;
                    return new VanishingBallSuperPower(player, vanishingBallData.vanishingTime, vanishingBallData.maxAlpha);
                case SuperPower.FasterMovement:
                    var fasterMovement = superPowerList.GetLevel(level) as FasterMovementData;
                    return new FasterMovementSuperPower(player, fasterMovement.durationTime, fasterMovement.speedMultiplier);
                case SuperPower.RestoreStamina:
                    var restoreStamina = superPowerList.GetLevel(level) as RestoreStaminaData;
                    return new RestoreStaminaSuperPower(player, restoreStamina.restoreAmount);
                case SuperPower.SlowerOpponentMovement:
                    var slowerMovement = superPowerList.GetLevel(level) as SlowerOpponentMovementData;
                    // Powers that act on the other player look them up by this player's Id through
                    // the game controller.
                    var opponent = player.GameController.GetOpponent(player.Id);
                    return new SlowerOpponentMovementSuperPower(player, opponent, slowerMovement.durationTime, slowerMovement.speedMultiplier);
                case SuperPower.RockThrow:
                    var rockThrowData = superPowerList.GetLevel(level) as RockThrowData;
                    return new RockThrowSuperPower(player, rockThrowData.numberOfRocks, rockThrowData.rockScale, rockThrowData.stunTime);
                case SuperPower.InstantBlock:
                    var instantBlockData = superPowerList.GetLevel(level) as InstantBlockData;
                    return new InstantBlockSuperPower(player, instantBlockData.maxHeight, instantBlockData.showSpeed);
                case SuperPower.DisableOpponentPower:
                    var disableOpponentPowerData = superPowerList.GetLevel(level) as DisableOpponentPowerData;
                    var opponentPlayer = player.GameController.GetOpponent(player.Id);
                    return new DisableOpponentSuperPower(player, opponentPlayer, disableOpponentPowerData.durationTime);
                case SuperPower.AdditionalBall:
                    // Only the player and the balls manager are needed; no level data is read.
                    return new AdditionalBallSuperPower(player, player.GameController.BallsManager);
                default:
                    return new EmptyPower();
            }
        }
    }
}
