/*
 * Picks a spot in the player's attack zone that is a fixed horizontal distance left or right of
 * the opponent, and returns it as a zone position through Normalize01 over the zone's Begining and
 * End x. GetZonePosition gets its candidates from GetPossiblePlaces. GetPossiblePlaces uses
 * LeftZone and RightZone to find the lower and higher x edge whichever way the zone runs. When no
 * candidate fits, it returns 1 or 0 depending on which zone end the opponent is nearer.
 */
using System.Collections.Generic;
using UnityEngine;

public class FromPlayerDistanceComputer
{
	PlayerAvatar.Player _player;
	float _distance;

	public FromPlayerDistanceComputer(PlayerAvatar.Player player, float distance)
	{
		_player = player;
		_distance = distance;
	}

	public float GetZonePosition()
	{
		PlayerAvatar.Player opponent = _player.Opponent;
		CourtZone attackZone = _player.Court.AttackZone(_player.CourtSide);

		Vector3 opponentPosition = opponent.Position;
		List<float> possiblePlaces = GetPossiblePlaces(opponentPosition, attackZone);
		if (possiblePlaces.Count > 0)
		{
			// When both sides fit, one is chosen at random. For example, opponent x 2, distance
			// 1.5 and zone x 0 to 5 give the candidates 0.5 and 3.5.
			float randomPlace = possiblePlaces.GetRandom();
			return randomPlace.Normalize01(attackZone.Begining.x, attackZone.End.x);
		}

		// Both positions become Vector2 here, so the opponent's z is ignored in the comparison.
		bool isCloserToZoneBegining = Vector2.Distance(opponentPosition, attackZone.Begining) < Vector2.Distance(opponentPosition, attackZone.End);
		return isCloserToZoneBegining ? 1f : 0f;
	}

	List<float> GetPossiblePlaces(Vector3 opponentPosition, CourtZone attackZone)
	{
		List<float> possiblePlaces = new List<float>();

		float possibleRightMove = opponentPosition.x + _distance;
		float possibleLeftMove = opponentPosition.x - _distance;

		Vector2 leftZone = LeftZone(attackZone);
		Vector2 rightZone = RightZone(attackZone);

		// The left edge is inclusive and the right edge is exclusive, so a candidate exactly on
		// the right edge's x is dropped.
		if (possibleLeftMove >= leftZone.x)
			possiblePlaces.Add(possibleLeftMove);

		if (possibleRightMove < rightZone.x)
			possiblePlaces.Add(possibleRightMove);

		return possiblePlaces;
	}

	Vector2 LeftZone(CourtZone zone)
	{
		// The zone may be stored with Begining to the right of End, so the edges are picked by x
		// rather than by name.
		bool zoneBeginingXIsLower = zone.Begining.x < zone.End.x;
		return zoneBeginingXIsLower ? zone.Begining : zone.End;
	}

	Vector2 RightZone(CourtZone zone)
	{
		bool zoneEndXIsHigher = zone.Begining.x < zone.End.x;
		return zoneEndXIsHigher ? zone.End : zone.Begining;
	}
}
