// The helpers callers reach by a public call: observers and locks, formatting and data helpers,
// and the networking-library fragment.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using BeardedManStudios;
using BeardedManStudios.Forge.Networking;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls static helpers and extensions directly, with no scene or game host.
/// </summary>
public class UtilityTests
{
	[Fact]
	public void SubjectsOfEveryArityRegisterOnceRaiseNewestFirstAndLetAHandlerLeaveWhileRaised()
	{
		List<string> log = new List<string>();

		Observable.Subject s0 = new Observable.Subject();
		Action old0 = () => log.Add("old");
		Action leaver0 = null;
		// A handler that unregisters itself while being raised checks that removal during a raise
		// neither throws nor skips the others.
		leaver0 = () => { log.Add("leaver"); s0.Unregister(leaver0); };
		s0.Register(old0);
		s0.Register(old0);
		s0.Register(leaver0);
		s0.Rise();
		s0.Rise();
		s0.Unregister(old0);
		s0.Rise();
		// Trace: the first raise gives leaver then old, because newer handlers run first and old
		// was kept once; the second gives old; after unregistering old the third gives nothing.
		Assert.Equal(new[] { "leaver", "old", "old" }, log);

		log.Clear();
		Observable.Subject<int> s1 = new Observable.Subject<int>();
		Action<int> old1 = a => log.Add("old" + a);
		Action<int> leaver1 = null;
		leaver1 = a => { log.Add("leaver" + a); s1.Unregister(leaver1); };
		s1.Register(old1);
		s1.Register(old1);
		s1.Register(leaver1);
		s1.Rise(1);
		s1.Rise(2);
		s1.Unregister(old1);
		s1.Rise(3);
		Assert.Equal(new[] { "leaver1", "old1", "old2" }, log);

		log.Clear();
		Observable.Subject<int, string> s2 = new Observable.Subject<int, string>();
		Action<int, string> old2 = (a, b) => log.Add("old" + a + b);
		Action<int, string> leaver2 = null;
		leaver2 = (a, b) => { log.Add("leaver" + a + b); s2.Unregister(leaver2); };
		s2.Register(old2);
		s2.Register(old2);
		s2.Register(leaver2);
		s2.Rise(1, "a");
		s2.Rise(2, "b");
		s2.Unregister(old2);
		s2.Rise(3, "c");
		Assert.Equal(new[] { "leaver1a", "old1a", "old2b" }, log);

		log.Clear();
		Observable.Subject<int, float, float> s3 = new Observable.Subject<int, float, float>();
		Action<int, float, float> old3 = (a, b, c) => log.Add("old" + a + b + c);
		Action<int, float, float> leaver3 = null;
		leaver3 = (a, b, c) => { log.Add("leaver" + a + b + c); s3.Unregister(leaver3); };
		s3.Register(old3);
		s3.Register(old3);
		s3.Register(leaver3);
		s3.Rise(1, 0.5f, 2);
		s3.Rise(2, 1, 0.5f);
		s3.Unregister(old3);
		s3.Rise(3, 0, 0);
		// Floats are appended in their short form, so 0.5f and 2 give "0.52".
		Assert.Equal(new[] { "leaver10.52", "old10.52", "old210.5" }, log);
	}

	[Fact]
	public void LockerIsUnlockedOnlyWhenEveryLockIsUndoneOrBroken()
	{
		Lockers.Locker locker = new Lockers.Locker();
		Assert.True(locker.UnLocked);

		// Locks are counted: two locks need two unlocks.
		locker.Lock();
		locker.Lock();
		locker.Unlock();
		Assert.False(locker.UnLocked);
		locker.Unlock();
		Assert.True(locker.UnLocked);

		// Extra unlocks bank nothing: the next lock locks.
		locker.Unlock();
		locker.Lock();
		Assert.False(locker.UnLocked);

		locker.Lock();
		// BreakLock clears every pending lock at once.
		locker.BreakLock();
		Assert.True(locker.UnLocked);
	}

	[Fact]
	public void StringFormaterMakesIdsGroupsThousandsAndTellsTime()
	{
		// Only the digits are kept and leading zeros dropped, so "a007b" gives "7" and text whose
		// only digits are zeros gives an empty id.
		Assert.Equal("7", StringFormater.FormatStringToId("a007b"));
		Assert.Equal("", StringFormater.FormatStringToId("no digits, 000"));
		Assert.Equal("1 234 567", StringFormater.NumberTousandSpaces(1234567));
		Assert.Equal("-1 234", StringFormater.NumberTousandSpaces(-1234));
		Assert.Equal("999", StringFormater.NumberTousandSpaces(999));
		// Floats are rounded to the nearest whole number before grouping: 1234.6 gives "1 235".
		Assert.Equal("1 235", StringFormater.NumberTousandSpaces(1234.6f));

		// 3725 s is 1 h 2 min 5 s and shows only "1h 2min"; 725 s is 12 min 5 s and drops its
		// seconds, while 125 s keeps them as "2min 5s".
		Assert.Equal("1h 2min", StringFormater.FormatSeconds(3725));
		Assert.Equal("12min", StringFormater.FormatSeconds(725));
		Assert.Equal("2min 5s", StringFormater.FormatSeconds(125));
		Assert.Equal("45s", StringFormater.FormatSeconds(45));

		Assert.Equal("1:02:05", StringFormater.FormatSecondsToCompleteTime(3725));
		Assert.Equal("1:05", StringFormater.FormatSecondsToCompleteTime(65));
		// Negative input shows as zero time.
		Assert.Equal("0:00", StringFormater.FormatSecondsToCompleteTime(-5));
	}

	[Fact]
	public void DesRoundTripsThroughBase64AndFailsOnAWrongKey()
	{
		// The non-ASCII letter makes the round trip cover the text encoding as well as the cipher.
		string saved = "{\"playerName\":\"ŁUKASZ\",\"money\":1234}";

		string base64 = DES.EncryptToBase64(saved, "KEY12345");

		Assert.Equal(saved, DES.DecryptFromBase64(base64, "KEY12345"));
		// ThrowsAny accepts any exception derived from CryptographicException.
		Assert.ThrowsAny<CryptographicException>(() => DES.DecryptFromBase64(base64, "OTHERKEY"));
	}

	[Fact]
	public void Md5HashIsLowercaseHex()
	{
		// The hash is 32 lowercase hex digits.
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", HashStringGenerator.GenerateMd5Hash(""));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashStringGenerator.GenerateMd5Hash("abc"));
	}

	[Fact]
	public void JsonDecoderReadsTheTextOrGivesANewObject()
	{
		Assert.Equal(-2, JsonDecoder.FromJson<NetworkError>("{\"result\":-2}").result);

		// Text that is not JSON, or is empty, gives a new default object rather than null or an
		// exception.
		NetworkError fromBadText = JsonDecoder.FromJson<NetworkError>("<html>502</html>");
		NetworkError fromEmptyText = JsonDecoder.FromJson<NetworkError>("");

		Assert.NotNull(fromBadText);
		Assert.Equal(0, fromBadText.result);
		Assert.NotNull(fromEmptyText);
	}

	[Fact]
	public void ColourRotationAndCourtSideExtensions()
	{
		Color color = new Color(0.2f, 0.4f, 0.5f, 0.8f);
		Assert.Equal(new Color(0.2f, 0.4f, 0.5f, 0.3f), color.GetWithAlpha(0.3f));
		// Mul scales only the colour channels; alpha stays 0.8.
		Color doubled = color.Mul(2f);
		Assert.Equal(0.4f, doubled.r, 5);
		Assert.Equal(0.8f, doubled.g, 5);
		Assert.Equal(1.0f, doubled.b, 5);
		Assert.Equal(0.8f, doubled.a, 5);

		// The vector is read as Euler angles in degrees; the float form rotates about z.
		Assert.True(new Vector3(0, 0, 90).ToQuaternion() * Vector3.right == Vector3.up);
		Assert.True(new Vector3(0, 90, 0).ToQuaternion() * new Vector3(0, 0, 1) == Vector3.right);
		Assert.True(90f.ToQuaternion() * Vector3.right == Vector3.up);

		Assert.Equal(CourtSide.Right, CourtSide.Left.Reverse());
		Assert.Equal(CourtSide.Left, CourtSide.Right.Reverse());
		// The default value also reverses to Left.
		Assert.Equal(CourtSide.Left, default(CourtSide).Reverse());
	}

	[Fact]
	public void NetworkingFragment_ArgumentsMathGridAndRanges()
	{
		// A single-dash flag takes the next word as its value, the double-dash flag maps to its
		// own name, and the loose words get the keys "0" and "1", four entries in all.
		Dictionary<string, string> args = ArgumentParser.Parse(new[] { "-port", "15937", "--host", "first", "second" });

		Assert.Equal(4, args.Count);
		Assert.Equal("15937", args["-port"]);
		Assert.Equal("--host", args["--host"]);
		Assert.Equal("first", args["0"]);
		Assert.Equal("second", args["1"]);

		// A repeated flag throws, and a flag with no following value maps to an empty string.
		Assert.Throws<ArgumentException>(() => ArgumentParser.Parse(new[] { "-port", "1", "-port", "2" }));
		Assert.Equal("", ArgumentParser.Parse(new[] { "--host", "-port" })["-port"]);

		Assert.Equal(5f, BeardedMath.Lerp(4f, 8f, 0.25f));
		// Lerp is not clamped: t = 1.5 gives 4 + 4 * 1.5 = 10; for non-numbers it returns the
		// first value.
		Assert.Equal(10f, BeardedMath.Lerp(4f, 8f, 1.5f));
		Assert.Equal(5.0, BeardedMath.Lerp(4.0, 8.0, 0.25f));
		Assert.Equal("from", BeardedMath.Lerp("from", "to", 0.5f));
		Assert.True(BeardedMath.IsNumber(5));
		Assert.True(BeardedMath.IsNumber(2.5f));
		Assert.True(BeardedMath.IsNumber(7UL));
		Assert.True(BeardedMath.IsNumber(1.5m));
		Assert.False(BeardedMath.IsNumber("5"));
		Assert.False(BeardedMath.IsNumber('5'));

		// Coordinates are divided by the cell size and truncated: 7.5 / 2 = 3.75 gives 3, 3 / 2 =
		// 1.5 gives 1, and -0.5 gives 0.
		GridLocation cell = new GridLocation(7.5f, 3f, 2f);
		Assert.Equal(3, cell.x);
		Assert.Equal(1, cell.y);
		Assert.Equal(0, new GridLocation(-0.5f, 0.5f, 1f).x);
		// (9, 5) in cells of 2 is cell (4, 2), one step from (3, 1) on each axis, so it
		// neighbours; (11, 3) is cell (5, 1), two steps away, so it does not.
		Assert.True(cell.IsSameOrNeighbourCell(new GridLocation(9f, 5f, 2f)));
		Assert.True(cell.IsSameOrNeighbourCell(cell));
		Assert.False(cell.IsSameOrNeighbourCell(new GridLocation(11f, 3f, 2f)));

		// Both bounds are inclusive, reversed bounds match nothing, and NaN is never between.
		Assert.True(5.Between(1, 5));
		Assert.False(6.Between(1, 5));
		Assert.False(3.Between(5, 1));
		Assert.False(float.NaN.Between(0f, 1f));
		Assert.True(4.5f.Near(5f, 0.5f));
		Assert.False(4.4f.Near(5f, 0.5f));
		Assert.False(2.0.Near(2.1, 1f));
		Assert.True(2.0.Near(2.0, 0f));
	}
}
