/*
 * Lazily filled string table. Each accessor reads its own fixed slot in the shared static
 * CachedStrings array. When that slot is still null, the accessor calls DecodeAndCache, which
 * writes the slot and returns the value, so later reads skip the call. Most accessors are methods;
 * one block is read-only properties that behave the same way. The slot number in each body, not
 * the member's name, decides which string comes back.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;

namespace Resources;

internal partial class StringPool
{
	/// <summary>
	/// First of eight accessors that pass non-zero offset and length values. DecodeAndCache
	/// receives them but builds its result from the index alone, so the two numbers do not change
	/// what is returned.
	/// </summary>
	public static string GetString4631()
	{
		return StringPool.CachedStrings[4631] ?? StringPool.DecodeAndCache(4631, 140496, 72);
	}

	/// <summary>
	/// The ranges in this run are back to back: 140496 plus the previous length 72 gives 140568,
	/// the offset used here.
	/// </summary>
	public static string GetString4632()
	{
		return StringPool.CachedStrings[4632] ?? StringPool.DecodeAndCache(4632, 140568, 56);
	}

	public static string GetString4633()
	{
		return StringPool.CachedStrings[4633] ?? StringPool.DecodeAndCache(4633, 140624, 56);
	}

	public static string GetString4634()
	{
		return StringPool.CachedStrings[4634] ?? StringPool.DecodeAndCache(4634, 140680, 56);
	}

	/// <summary>
	/// 140680 + 56 = 140736, so this range also starts right where the previous one ends.
	/// </summary>
	public static string GetString4635()
	{
		return StringPool.CachedStrings[4635] ?? StringPool.DecodeAndCache(4635, 140736, 42);
	}

	public static string GetString4636()
	{
		return StringPool.CachedStrings[4636] ?? StringPool.DecodeAndCache(4636, 140778, 8);
	}

	/// <summary>
	/// 140778 + 8 = 140786 gives this offset, and 140786 + 9 = 140795 gives the offset of the next
	/// accessor.
	/// </summary>
	public static string GetString4637()
	{
		return StringPool.CachedStrings[4637] ?? StringPool.DecodeAndCache(4637, 140786, 9);
	}

	/// <summary>
	/// Last accessor of the offset run; its range ends at 140795 + 50 = 140845.
	/// </summary>
	public static string GetString4638()
	{
		return StringPool.CachedStrings[4638] ?? StringPool.DecodeAndCache(4638, 140795, 50);
	}

	// The pool's encoded data and its decoder are not part of this project: DecodeAndCache
	// caches and returns an empty string for every slot.
	private static readonly string?[] CachedStrings = new string?[5730];

	/// <summary>
	/// An index outside 0 to 5729 throws IndexOutOfRangeException before anything is stored. The
	/// readonly modifier fixes only the array reference, so the slots themselves can be written
	/// here.
	/// </summary>
	private static string DecodeAndCache(int index, int offset, int length)
	{
		// The assignment expression yields the value it just stored, so the caller gets the same
		// reference the slot now holds.
		return StringPool.CachedStrings[index] = string.Empty;
	}

	/// <summary>
	/// Worked case: on the first call slot 1 is null, so DecodeAndCache(1, 0, 0) fills slot 1 and
	/// returns its value. On the second call slot 1 is non-null, and the same reference comes back
	/// without the call.
	/// </summary>
	public static string GetString1()
	{
		// ?? tests only for null, so once the slot holds any string the right-hand call is not
		// evaluated again.
		return StringPool.CachedStrings[1] ?? StringPool.DecodeAndCache(1, 0, 0);
	}

	public static string GetString2()
	{
		return StringPool.CachedStrings[2] ?? StringPool.DecodeAndCache(2, 0, 0);
	}

	public static string GetString3()
	{
		return StringPool.CachedStrings[3] ?? StringPool.DecodeAndCache(3, 0, 0);
	}

	/// <summary>
	/// In this run the number in each GetStringN name equals its slot: GetString5 reads slot 5.
	/// </summary>
	public static string GetString5()
	{
		return StringPool.CachedStrings[5] ?? StringPool.DecodeAndCache(5, 0, 0);
	}

	public static string GetString9()
	{
		return StringPool.CachedStrings[9] ?? StringPool.DecodeAndCache(9, 0, 0);
	}

	public static string GetString11()
	{
		return StringPool.CachedStrings[11] ?? StringPool.DecodeAndCache(11, 0, 0);
	}

	public static string GetString41()
	{
		return StringPool.CachedStrings[41] ?? StringPool.DecodeAndCache(41, 0, 0);
	}

	public static string GetString55()
	{
		return StringPool.CachedStrings[55] ?? StringPool.DecodeAndCache(55, 0, 0);
	}

	public static string GetString56()
	{
		return StringPool.CachedStrings[56] ?? StringPool.DecodeAndCache(56, 0, 0);
	}

	public static string GetString62()
	{
		return StringPool.CachedStrings[62] ?? StringPool.DecodeAndCache(62, 0, 0);
	}

	public static string GetString63()
	{
		return StringPool.CachedStrings[63] ?? StringPool.DecodeAndCache(63, 0, 0);
	}

	public static string GetString64()
	{
		return StringPool.CachedStrings[64] ?? StringPool.DecodeAndCache(64, 0, 0);
	}

	public static string GetString68()
	{
		return StringPool.CachedStrings[68] ?? StringPool.DecodeAndCache(68, 0, 0);
	}

	public static string GetString70()
	{
		return StringPool.CachedStrings[70] ?? StringPool.DecodeAndCache(70, 0, 0);
	}

	public static string GetString73()
	{
		return StringPool.CachedStrings[73] ?? StringPool.DecodeAndCache(73, 0, 0);
	}

	public static string GetString75()
	{
		return StringPool.CachedStrings[75] ?? StringPool.DecodeAndCache(75, 0, 0);
	}

	public static string GetString76()
	{
		return StringPool.CachedStrings[76] ?? StringPool.DecodeAndCache(76, 0, 0);
	}

	public static string GetString77()
	{
		return StringPool.CachedStrings[77] ?? StringPool.DecodeAndCache(77, 0, 0);
	}

	public static string GetString78()
	{
		return StringPool.CachedStrings[78] ?? StringPool.DecodeAndCache(78, 0, 0);
	}

	public static string GetString79()
	{
		return StringPool.CachedStrings[79] ?? StringPool.DecodeAndCache(79, 0, 0);
	}

	public static string GetString80()
	{
		return StringPool.CachedStrings[80] ?? StringPool.DecodeAndCache(80, 0, 0);
	}

	public static string GetString81()
	{
		return StringPool.CachedStrings[81] ?? StringPool.DecodeAndCache(81, 0, 0);
	}

	public static string GetString82()
	{
		return StringPool.CachedStrings[82] ?? StringPool.DecodeAndCache(82, 0, 0);
	}

	public static string GetString83()
	{
		return StringPool.CachedStrings[83] ?? StringPool.DecodeAndCache(83, 0, 0);
	}

	public static string GetString84()
	{
		return StringPool.CachedStrings[84] ?? StringPool.DecodeAndCache(84, 0, 0);
	}

	public static string GetString85()
	{
		return StringPool.CachedStrings[85] ?? StringPool.DecodeAndCache(85, 0, 0);
	}

	public static string GetString86()
	{
		return StringPool.CachedStrings[86] ?? StringPool.DecodeAndCache(86, 0, 0);
	}

	public static string GetString87()
	{
		return StringPool.CachedStrings[87] ?? StringPool.DecodeAndCache(87, 0, 0);
	}

	public static string GetString88()
	{
		return StringPool.CachedStrings[88] ?? StringPool.DecodeAndCache(88, 0, 0);
	}

	public static string GetString89()
	{
		return StringPool.CachedStrings[89] ?? StringPool.DecodeAndCache(89, 0, 0);
	}

	public static string GetString90()
	{
		return StringPool.CachedStrings[90] ?? StringPool.DecodeAndCache(90, 0, 0);
	}

	public static string GetString91()
	{
		return StringPool.CachedStrings[91] ?? StringPool.DecodeAndCache(91, 0, 0);
	}

	public static string GetString92()
	{
		return StringPool.CachedStrings[92] ?? StringPool.DecodeAndCache(92, 0, 0);
	}

	public static string GetString93()
	{
		return StringPool.CachedStrings[93] ?? StringPool.DecodeAndCache(93, 0, 0);
	}

	public static string GetString94()
	{
		return StringPool.CachedStrings[94] ?? StringPool.DecodeAndCache(94, 0, 0);
	}

	public static string GetString168()
	{
		return StringPool.CachedStrings[168] ?? StringPool.DecodeAndCache(168, 0, 0);
	}

	public static string GetString184()
	{
		return StringPool.CachedStrings[184] ?? StringPool.DecodeAndCache(184, 0, 0);
	}

	public static string GetString185()
	{
		return StringPool.CachedStrings[185] ?? StringPool.DecodeAndCache(185, 0, 0);
	}

	public static string GetString199()
	{
		return StringPool.CachedStrings[199] ?? StringPool.DecodeAndCache(199, 0, 0);
	}

	/// <summary>
	/// From here through GetString516 every slot from 210 to 516 has one accessor, 307 in all, each
	/// reading the slot its name gives.
	/// </summary>
	public static string GetString210()
	{
		return StringPool.CachedStrings[210] ?? StringPool.DecodeAndCache(210, 0, 0);
	}

	public static string GetString211()
	{
		return StringPool.CachedStrings[211] ?? StringPool.DecodeAndCache(211, 0, 0);
	}

	public static string GetString212()
	{
		return StringPool.CachedStrings[212] ?? StringPool.DecodeAndCache(212, 0, 0);
	}

	public static string GetString213()
	{
		return StringPool.CachedStrings[213] ?? StringPool.DecodeAndCache(213, 0, 0);
	}

	public static string GetString214()
	{
		return StringPool.CachedStrings[214] ?? StringPool.DecodeAndCache(214, 0, 0);
	}

	public static string GetString215()
	{
		return StringPool.CachedStrings[215] ?? StringPool.DecodeAndCache(215, 0, 0);
	}

	public static string GetString216()
	{
		return StringPool.CachedStrings[216] ?? StringPool.DecodeAndCache(216, 0, 0);
	}

	public static string GetString217()
	{
		return StringPool.CachedStrings[217] ?? StringPool.DecodeAndCache(217, 0, 0);
	}

	public static string GetString218()
	{
		return StringPool.CachedStrings[218] ?? StringPool.DecodeAndCache(218, 0, 0);
	}

	public static string GetString219()
	{
		return StringPool.CachedStrings[219] ?? StringPool.DecodeAndCache(219, 0, 0);
	}

	public static string GetString220()
	{
		return StringPool.CachedStrings[220] ?? StringPool.DecodeAndCache(220, 0, 0);
	}

	public static string GetString221()
	{
		return StringPool.CachedStrings[221] ?? StringPool.DecodeAndCache(221, 0, 0);
	}

	public static string GetString222()
	{
		return StringPool.CachedStrings[222] ?? StringPool.DecodeAndCache(222, 0, 0);
	}

	public static string GetString223()
	{
		return StringPool.CachedStrings[223] ?? StringPool.DecodeAndCache(223, 0, 0);
	}

	public static string GetString224()
	{
		return StringPool.CachedStrings[224] ?? StringPool.DecodeAndCache(224, 0, 0);
	}

	public static string GetString225()
	{
		return StringPool.CachedStrings[225] ?? StringPool.DecodeAndCache(225, 0, 0);
	}

	public static string GetString226()
	{
		return StringPool.CachedStrings[226] ?? StringPool.DecodeAndCache(226, 0, 0);
	}

	public static string GetString227()
	{
		return StringPool.CachedStrings[227] ?? StringPool.DecodeAndCache(227, 0, 0);
	}

	public static string GetString228()
	{
		return StringPool.CachedStrings[228] ?? StringPool.DecodeAndCache(228, 0, 0);
	}

	public static string GetString229()
	{
		return StringPool.CachedStrings[229] ?? StringPool.DecodeAndCache(229, 0, 0);
	}

	public static string GetString230()
	{
		return StringPool.CachedStrings[230] ?? StringPool.DecodeAndCache(230, 0, 0);
	}

	public static string GetString231()
	{
		return StringPool.CachedStrings[231] ?? StringPool.DecodeAndCache(231, 0, 0);
	}

	public static string GetString232()
	{
		return StringPool.CachedStrings[232] ?? StringPool.DecodeAndCache(232, 0, 0);
	}

	public static string GetString233()
	{
		return StringPool.CachedStrings[233] ?? StringPool.DecodeAndCache(233, 0, 0);
	}

	public static string GetString234()
	{
		return StringPool.CachedStrings[234] ?? StringPool.DecodeAndCache(234, 0, 0);
	}

	public static string GetString235()
	{
		return StringPool.CachedStrings[235] ?? StringPool.DecodeAndCache(235, 0, 0);
	}

	public static string GetString236()
	{
		return StringPool.CachedStrings[236] ?? StringPool.DecodeAndCache(236, 0, 0);
	}

	public static string GetString237()
	{
		return StringPool.CachedStrings[237] ?? StringPool.DecodeAndCache(237, 0, 0);
	}

	public static string GetString238()
	{
		return StringPool.CachedStrings[238] ?? StringPool.DecodeAndCache(238, 0, 0);
	}

	public static string GetString239()
	{
		return StringPool.CachedStrings[239] ?? StringPool.DecodeAndCache(239, 0, 0);
	}

	public static string GetString240()
	{
		return StringPool.CachedStrings[240] ?? StringPool.DecodeAndCache(240, 0, 0);
	}

	public static string GetString241()
	{
		return StringPool.CachedStrings[241] ?? StringPool.DecodeAndCache(241, 0, 0);
	}

	public static string GetString242()
	{
		return StringPool.CachedStrings[242] ?? StringPool.DecodeAndCache(242, 0, 0);
	}

	public static string GetString243()
	{
		return StringPool.CachedStrings[243] ?? StringPool.DecodeAndCache(243, 0, 0);
	}

	public static string GetString244()
	{
		return StringPool.CachedStrings[244] ?? StringPool.DecodeAndCache(244, 0, 0);
	}

	public static string GetString245()
	{
		return StringPool.CachedStrings[245] ?? StringPool.DecodeAndCache(245, 0, 0);
	}

	public static string GetString246()
	{
		return StringPool.CachedStrings[246] ?? StringPool.DecodeAndCache(246, 0, 0);
	}

	public static string GetString247()
	{
		return StringPool.CachedStrings[247] ?? StringPool.DecodeAndCache(247, 0, 0);
	}

	public static string GetString248()
	{
		return StringPool.CachedStrings[248] ?? StringPool.DecodeAndCache(248, 0, 0);
	}

	public static string GetString249()
	{
		return StringPool.CachedStrings[249] ?? StringPool.DecodeAndCache(249, 0, 0);
	}

	public static string GetString250()
	{
		return StringPool.CachedStrings[250] ?? StringPool.DecodeAndCache(250, 0, 0);
	}

	public static string GetString251()
	{
		return StringPool.CachedStrings[251] ?? StringPool.DecodeAndCache(251, 0, 0);
	}

	public static string GetString252()
	{
		return StringPool.CachedStrings[252] ?? StringPool.DecodeAndCache(252, 0, 0);
	}

	public static string GetString253()
	{
		return StringPool.CachedStrings[253] ?? StringPool.DecodeAndCache(253, 0, 0);
	}

	public static string GetString254()
	{
		return StringPool.CachedStrings[254] ?? StringPool.DecodeAndCache(254, 0, 0);
	}

	public static string GetString255()
	{
		return StringPool.CachedStrings[255] ?? StringPool.DecodeAndCache(255, 0, 0);
	}

	public static string GetString256()
	{
		return StringPool.CachedStrings[256] ?? StringPool.DecodeAndCache(256, 0, 0);
	}

	public static string GetString257()
	{
		return StringPool.CachedStrings[257] ?? StringPool.DecodeAndCache(257, 0, 0);
	}

	public static string GetString258()
	{
		return StringPool.CachedStrings[258] ?? StringPool.DecodeAndCache(258, 0, 0);
	}

	public static string GetString259()
	{
		return StringPool.CachedStrings[259] ?? StringPool.DecodeAndCache(259, 0, 0);
	}

	public static string GetString260()
	{
		return StringPool.CachedStrings[260] ?? StringPool.DecodeAndCache(260, 0, 0);
	}

	public static string GetString261()
	{
		return StringPool.CachedStrings[261] ?? StringPool.DecodeAndCache(261, 0, 0);
	}

	public static string GetString262()
	{
		return StringPool.CachedStrings[262] ?? StringPool.DecodeAndCache(262, 0, 0);
	}

	public static string GetString263()
	{
		return StringPool.CachedStrings[263] ?? StringPool.DecodeAndCache(263, 0, 0);
	}

	public static string GetString264()
	{
		return StringPool.CachedStrings[264] ?? StringPool.DecodeAndCache(264, 0, 0);
	}

	public static string GetString265()
	{
		return StringPool.CachedStrings[265] ?? StringPool.DecodeAndCache(265, 0, 0);
	}

	public static string GetString266()
	{
		return StringPool.CachedStrings[266] ?? StringPool.DecodeAndCache(266, 0, 0);
	}

	public static string GetString267()
	{
		return StringPool.CachedStrings[267] ?? StringPool.DecodeAndCache(267, 0, 0);
	}

	public static string GetString268()
	{
		return StringPool.CachedStrings[268] ?? StringPool.DecodeAndCache(268, 0, 0);
	}

	public static string GetString269()
	{
		return StringPool.CachedStrings[269] ?? StringPool.DecodeAndCache(269, 0, 0);
	}

	public static string GetString270()
	{
		return StringPool.CachedStrings[270] ?? StringPool.DecodeAndCache(270, 0, 0);
	}

	public static string GetString271()
	{
		return StringPool.CachedStrings[271] ?? StringPool.DecodeAndCache(271, 0, 0);
	}

	public static string GetString272()
	{
		return StringPool.CachedStrings[272] ?? StringPool.DecodeAndCache(272, 0, 0);
	}

	public static string GetString273()
	{
		return StringPool.CachedStrings[273] ?? StringPool.DecodeAndCache(273, 0, 0);
	}

	public static string GetString274()
	{
		return StringPool.CachedStrings[274] ?? StringPool.DecodeAndCache(274, 0, 0);
	}

	public static string GetString275()
	{
		return StringPool.CachedStrings[275] ?? StringPool.DecodeAndCache(275, 0, 0);
	}

	public static string GetString276()
	{
		return StringPool.CachedStrings[276] ?? StringPool.DecodeAndCache(276, 0, 0);
	}

	public static string GetString277()
	{
		return StringPool.CachedStrings[277] ?? StringPool.DecodeAndCache(277, 0, 0);
	}

	public static string GetString278()
	{
		return StringPool.CachedStrings[278] ?? StringPool.DecodeAndCache(278, 0, 0);
	}

	public static string GetString279()
	{
		return StringPool.CachedStrings[279] ?? StringPool.DecodeAndCache(279, 0, 0);
	}

	public static string GetString280()
	{
		return StringPool.CachedStrings[280] ?? StringPool.DecodeAndCache(280, 0, 0);
	}

	public static string GetString281()
	{
		return StringPool.CachedStrings[281] ?? StringPool.DecodeAndCache(281, 0, 0);
	}

	public static string GetString282()
	{
		return StringPool.CachedStrings[282] ?? StringPool.DecodeAndCache(282, 0, 0);
	}

	public static string GetString283()
	{
		return StringPool.CachedStrings[283] ?? StringPool.DecodeAndCache(283, 0, 0);
	}

	public static string GetString284()
	{
		return StringPool.CachedStrings[284] ?? StringPool.DecodeAndCache(284, 0, 0);
	}

	public static string GetString285()
	{
		return StringPool.CachedStrings[285] ?? StringPool.DecodeAndCache(285, 0, 0);
	}

	public static string GetString286()
	{
		return StringPool.CachedStrings[286] ?? StringPool.DecodeAndCache(286, 0, 0);
	}

	public static string GetString287()
	{
		return StringPool.CachedStrings[287] ?? StringPool.DecodeAndCache(287, 0, 0);
	}

	public static string GetString288()
	{
		return StringPool.CachedStrings[288] ?? StringPool.DecodeAndCache(288, 0, 0);
	}

	public static string GetString289()
	{
		return StringPool.CachedStrings[289] ?? StringPool.DecodeAndCache(289, 0, 0);
	}

	public static string GetString290()
	{
		return StringPool.CachedStrings[290] ?? StringPool.DecodeAndCache(290, 0, 0);
	}

	public static string GetString291()
	{
		return StringPool.CachedStrings[291] ?? StringPool.DecodeAndCache(291, 0, 0);
	}

	public static string GetString292()
	{
		return StringPool.CachedStrings[292] ?? StringPool.DecodeAndCache(292, 0, 0);
	}

	public static string GetString293()
	{
		return StringPool.CachedStrings[293] ?? StringPool.DecodeAndCache(293, 0, 0);
	}

	public static string GetString294()
	{
		return StringPool.CachedStrings[294] ?? StringPool.DecodeAndCache(294, 0, 0);
	}

	public static string GetString295()
	{
		return StringPool.CachedStrings[295] ?? StringPool.DecodeAndCache(295, 0, 0);
	}

	public static string GetString296()
	{
		return StringPool.CachedStrings[296] ?? StringPool.DecodeAndCache(296, 0, 0);
	}

	public static string GetString297()
	{
		return StringPool.CachedStrings[297] ?? StringPool.DecodeAndCache(297, 0, 0);
	}

	public static string GetString298()
	{
		return StringPool.CachedStrings[298] ?? StringPool.DecodeAndCache(298, 0, 0);
	}

	public static string GetString299()
	{
		return StringPool.CachedStrings[299] ?? StringPool.DecodeAndCache(299, 0, 0);
	}

	public static string GetString300()
	{
		return StringPool.CachedStrings[300] ?? StringPool.DecodeAndCache(300, 0, 0);
	}

	public static string GetString301()
	{
		return StringPool.CachedStrings[301] ?? StringPool.DecodeAndCache(301, 0, 0);
	}

	public static string GetString302()
	{
		return StringPool.CachedStrings[302] ?? StringPool.DecodeAndCache(302, 0, 0);
	}

	public static string GetString303()
	{
		return StringPool.CachedStrings[303] ?? StringPool.DecodeAndCache(303, 0, 0);
	}

	public static string GetString304()
	{
		return StringPool.CachedStrings[304] ?? StringPool.DecodeAndCache(304, 0, 0);
	}

	public static string GetString305()
	{
		return StringPool.CachedStrings[305] ?? StringPool.DecodeAndCache(305, 0, 0);
	}

	public static string GetString306()
	{
		return StringPool.CachedStrings[306] ?? StringPool.DecodeAndCache(306, 0, 0);
	}

	public static string GetString307()
	{
		return StringPool.CachedStrings[307] ?? StringPool.DecodeAndCache(307, 0, 0);
	}

	public static string GetString308()
	{
		return StringPool.CachedStrings[308] ?? StringPool.DecodeAndCache(308, 0, 0);
	}

	public static string GetString309()
	{
		return StringPool.CachedStrings[309] ?? StringPool.DecodeAndCache(309, 0, 0);
	}

	public static string GetString310()
	{
		return StringPool.CachedStrings[310] ?? StringPool.DecodeAndCache(310, 0, 0);
	}

	public static string GetString311()
	{
		return StringPool.CachedStrings[311] ?? StringPool.DecodeAndCache(311, 0, 0);
	}

	public static string GetString312()
	{
		return StringPool.CachedStrings[312] ?? StringPool.DecodeAndCache(312, 0, 0);
	}

	public static string GetString313()
	{
		return StringPool.CachedStrings[313] ?? StringPool.DecodeAndCache(313, 0, 0);
	}

	public static string GetString314()
	{
		return StringPool.CachedStrings[314] ?? StringPool.DecodeAndCache(314, 0, 0);
	}

	public static string GetString315()
	{
		return StringPool.CachedStrings[315] ?? StringPool.DecodeAndCache(315, 0, 0);
	}

	public static string GetString316()
	{
		return StringPool.CachedStrings[316] ?? StringPool.DecodeAndCache(316, 0, 0);
	}

	public static string GetString317()
	{
		return StringPool.CachedStrings[317] ?? StringPool.DecodeAndCache(317, 0, 0);
	}

	public static string GetString318()
	{
		return StringPool.CachedStrings[318] ?? StringPool.DecodeAndCache(318, 0, 0);
	}

	public static string GetString319()
	{
		return StringPool.CachedStrings[319] ?? StringPool.DecodeAndCache(319, 0, 0);
	}

	public static string GetString320()
	{
		return StringPool.CachedStrings[320] ?? StringPool.DecodeAndCache(320, 0, 0);
	}

	public static string GetString321()
	{
		return StringPool.CachedStrings[321] ?? StringPool.DecodeAndCache(321, 0, 0);
	}

	public static string GetString322()
	{
		return StringPool.CachedStrings[322] ?? StringPool.DecodeAndCache(322, 0, 0);
	}

	public static string GetString323()
	{
		return StringPool.CachedStrings[323] ?? StringPool.DecodeAndCache(323, 0, 0);
	}

	public static string GetString324()
	{
		return StringPool.CachedStrings[324] ?? StringPool.DecodeAndCache(324, 0, 0);
	}

	public static string GetString325()
	{
		return StringPool.CachedStrings[325] ?? StringPool.DecodeAndCache(325, 0, 0);
	}

	public static string GetString326()
	{
		return StringPool.CachedStrings[326] ?? StringPool.DecodeAndCache(326, 0, 0);
	}

	public static string GetString327()
	{
		return StringPool.CachedStrings[327] ?? StringPool.DecodeAndCache(327, 0, 0);
	}

	public static string GetString328()
	{
		return StringPool.CachedStrings[328] ?? StringPool.DecodeAndCache(328, 0, 0);
	}

	public static string GetString329()
	{
		return StringPool.CachedStrings[329] ?? StringPool.DecodeAndCache(329, 0, 0);
	}

	public static string GetString330()
	{
		return StringPool.CachedStrings[330] ?? StringPool.DecodeAndCache(330, 0, 0);
	}

	public static string GetString331()
	{
		return StringPool.CachedStrings[331] ?? StringPool.DecodeAndCache(331, 0, 0);
	}

	public static string GetString332()
	{
		return StringPool.CachedStrings[332] ?? StringPool.DecodeAndCache(332, 0, 0);
	}

	public static string GetString333()
	{
		return StringPool.CachedStrings[333] ?? StringPool.DecodeAndCache(333, 0, 0);
	}

	public static string GetString334()
	{
		return StringPool.CachedStrings[334] ?? StringPool.DecodeAndCache(334, 0, 0);
	}

	public static string GetString335()
	{
		return StringPool.CachedStrings[335] ?? StringPool.DecodeAndCache(335, 0, 0);
	}

	public static string GetString336()
	{
		return StringPool.CachedStrings[336] ?? StringPool.DecodeAndCache(336, 0, 0);
	}

	public static string GetString337()
	{
		return StringPool.CachedStrings[337] ?? StringPool.DecodeAndCache(337, 0, 0);
	}

	public static string GetString338()
	{
		return StringPool.CachedStrings[338] ?? StringPool.DecodeAndCache(338, 0, 0);
	}

	public static string GetString339()
	{
		return StringPool.CachedStrings[339] ?? StringPool.DecodeAndCache(339, 0, 0);
	}

	public static string GetString340()
	{
		return StringPool.CachedStrings[340] ?? StringPool.DecodeAndCache(340, 0, 0);
	}

	public static string GetString341()
	{
		return StringPool.CachedStrings[341] ?? StringPool.DecodeAndCache(341, 0, 0);
	}

	public static string GetString342()
	{
		return StringPool.CachedStrings[342] ?? StringPool.DecodeAndCache(342, 0, 0);
	}

	public static string GetString343()
	{
		return StringPool.CachedStrings[343] ?? StringPool.DecodeAndCache(343, 0, 0);
	}

	public static string GetString344()
	{
		return StringPool.CachedStrings[344] ?? StringPool.DecodeAndCache(344, 0, 0);
	}

	public static string GetString345()
	{
		return StringPool.CachedStrings[345] ?? StringPool.DecodeAndCache(345, 0, 0);
	}

	public static string GetString346()
	{
		return StringPool.CachedStrings[346] ?? StringPool.DecodeAndCache(346, 0, 0);
	}

	public static string GetString347()
	{
		return StringPool.CachedStrings[347] ?? StringPool.DecodeAndCache(347, 0, 0);
	}

	public static string GetString348()
	{
		return StringPool.CachedStrings[348] ?? StringPool.DecodeAndCache(348, 0, 0);
	}

	public static string GetString349()
	{
		return StringPool.CachedStrings[349] ?? StringPool.DecodeAndCache(349, 0, 0);
	}

	public static string GetString350()
	{
		return StringPool.CachedStrings[350] ?? StringPool.DecodeAndCache(350, 0, 0);
	}

	public static string GetString351()
	{
		return StringPool.CachedStrings[351] ?? StringPool.DecodeAndCache(351, 0, 0);
	}

	public static string GetString352()
	{
		return StringPool.CachedStrings[352] ?? StringPool.DecodeAndCache(352, 0, 0);
	}

	public static string GetString353()
	{
		return StringPool.CachedStrings[353] ?? StringPool.DecodeAndCache(353, 0, 0);
	}

	public static string GetString354()
	{
		return StringPool.CachedStrings[354] ?? StringPool.DecodeAndCache(354, 0, 0);
	}

	public static string GetString355()
	{
		return StringPool.CachedStrings[355] ?? StringPool.DecodeAndCache(355, 0, 0);
	}

	public static string GetString356()
	{
		return StringPool.CachedStrings[356] ?? StringPool.DecodeAndCache(356, 0, 0);
	}

	public static string GetString357()
	{
		return StringPool.CachedStrings[357] ?? StringPool.DecodeAndCache(357, 0, 0);
	}

	public static string GetString358()
	{
		return StringPool.CachedStrings[358] ?? StringPool.DecodeAndCache(358, 0, 0);
	}

	public static string GetString359()
	{
		return StringPool.CachedStrings[359] ?? StringPool.DecodeAndCache(359, 0, 0);
	}

	public static string GetString360()
	{
		return StringPool.CachedStrings[360] ?? StringPool.DecodeAndCache(360, 0, 0);
	}

	public static string GetString361()
	{
		return StringPool.CachedStrings[361] ?? StringPool.DecodeAndCache(361, 0, 0);
	}

	public static string GetString362()
	{
		return StringPool.CachedStrings[362] ?? StringPool.DecodeAndCache(362, 0, 0);
	}

	public static string GetString363()
	{
		return StringPool.CachedStrings[363] ?? StringPool.DecodeAndCache(363, 0, 0);
	}

	public static string GetString364()
	{
		return StringPool.CachedStrings[364] ?? StringPool.DecodeAndCache(364, 0, 0);
	}

	public static string GetString365()
	{
		return StringPool.CachedStrings[365] ?? StringPool.DecodeAndCache(365, 0, 0);
	}

	public static string GetString366()
	{
		return StringPool.CachedStrings[366] ?? StringPool.DecodeAndCache(366, 0, 0);
	}

	public static string GetString367()
	{
		return StringPool.CachedStrings[367] ?? StringPool.DecodeAndCache(367, 0, 0);
	}

	public static string GetString368()
	{
		return StringPool.CachedStrings[368] ?? StringPool.DecodeAndCache(368, 0, 0);
	}

	public static string GetString369()
	{
		return StringPool.CachedStrings[369] ?? StringPool.DecodeAndCache(369, 0, 0);
	}

	public static string GetString370()
	{
		return StringPool.CachedStrings[370] ?? StringPool.DecodeAndCache(370, 0, 0);
	}

	public static string GetString371()
	{
		return StringPool.CachedStrings[371] ?? StringPool.DecodeAndCache(371, 0, 0);
	}

	public static string GetString372()
	{
		return StringPool.CachedStrings[372] ?? StringPool.DecodeAndCache(372, 0, 0);
	}

	public static string GetString373()
	{
		return StringPool.CachedStrings[373] ?? StringPool.DecodeAndCache(373, 0, 0);
	}

	public static string GetString374()
	{
		return StringPool.CachedStrings[374] ?? StringPool.DecodeAndCache(374, 0, 0);
	}

	public static string GetString375()
	{
		return StringPool.CachedStrings[375] ?? StringPool.DecodeAndCache(375, 0, 0);
	}

	public static string GetString376()
	{
		return StringPool.CachedStrings[376] ?? StringPool.DecodeAndCache(376, 0, 0);
	}

	public static string GetString377()
	{
		return StringPool.CachedStrings[377] ?? StringPool.DecodeAndCache(377, 0, 0);
	}

	public static string GetString378()
	{
		return StringPool.CachedStrings[378] ?? StringPool.DecodeAndCache(378, 0, 0);
	}

	public static string GetString379()
	{
		return StringPool.CachedStrings[379] ?? StringPool.DecodeAndCache(379, 0, 0);
	}

	public static string GetString380()
	{
		return StringPool.CachedStrings[380] ?? StringPool.DecodeAndCache(380, 0, 0);
	}

	public static string GetString381()
	{
		return StringPool.CachedStrings[381] ?? StringPool.DecodeAndCache(381, 0, 0);
	}

	public static string GetString382()
	{
		return StringPool.CachedStrings[382] ?? StringPool.DecodeAndCache(382, 0, 0);
	}

	public static string GetString383()
	{
		return StringPool.CachedStrings[383] ?? StringPool.DecodeAndCache(383, 0, 0);
	}

	public static string GetString384()
	{
		return StringPool.CachedStrings[384] ?? StringPool.DecodeAndCache(384, 0, 0);
	}

	public static string GetString385()
	{
		return StringPool.CachedStrings[385] ?? StringPool.DecodeAndCache(385, 0, 0);
	}

	public static string GetString386()
	{
		return StringPool.CachedStrings[386] ?? StringPool.DecodeAndCache(386, 0, 0);
	}

	public static string GetString387()
	{
		return StringPool.CachedStrings[387] ?? StringPool.DecodeAndCache(387, 0, 0);
	}

	public static string GetString388()
	{
		return StringPool.CachedStrings[388] ?? StringPool.DecodeAndCache(388, 0, 0);
	}

	public static string GetString389()
	{
		return StringPool.CachedStrings[389] ?? StringPool.DecodeAndCache(389, 0, 0);
	}

	public static string GetString390()
	{
		return StringPool.CachedStrings[390] ?? StringPool.DecodeAndCache(390, 0, 0);
	}

	public static string GetString391()
	{
		return StringPool.CachedStrings[391] ?? StringPool.DecodeAndCache(391, 0, 0);
	}

	public static string GetString392()
	{
		return StringPool.CachedStrings[392] ?? StringPool.DecodeAndCache(392, 0, 0);
	}

	public static string GetString393()
	{
		return StringPool.CachedStrings[393] ?? StringPool.DecodeAndCache(393, 0, 0);
	}

	public static string GetString394()
	{
		return StringPool.CachedStrings[394] ?? StringPool.DecodeAndCache(394, 0, 0);
	}

	public static string GetString395()
	{
		return StringPool.CachedStrings[395] ?? StringPool.DecodeAndCache(395, 0, 0);
	}

	public static string GetString396()
	{
		return StringPool.CachedStrings[396] ?? StringPool.DecodeAndCache(396, 0, 0);
	}

	public static string GetString397()
	{
		return StringPool.CachedStrings[397] ?? StringPool.DecodeAndCache(397, 0, 0);
	}

	public static string GetString398()
	{
		return StringPool.CachedStrings[398] ?? StringPool.DecodeAndCache(398, 0, 0);
	}

	public static string GetString399()
	{
		return StringPool.CachedStrings[399] ?? StringPool.DecodeAndCache(399, 0, 0);
	}

	public static string GetString400()
	{
		return StringPool.CachedStrings[400] ?? StringPool.DecodeAndCache(400, 0, 0);
	}

	public static string GetString401()
	{
		return StringPool.CachedStrings[401] ?? StringPool.DecodeAndCache(401, 0, 0);
	}

	public static string GetString402()
	{
		return StringPool.CachedStrings[402] ?? StringPool.DecodeAndCache(402, 0, 0);
	}

	public static string GetString403()
	{
		return StringPool.CachedStrings[403] ?? StringPool.DecodeAndCache(403, 0, 0);
	}

	public static string GetString404()
	{
		return StringPool.CachedStrings[404] ?? StringPool.DecodeAndCache(404, 0, 0);
	}

	public static string GetString405()
	{
		return StringPool.CachedStrings[405] ?? StringPool.DecodeAndCache(405, 0, 0);
	}

	public static string GetString406()
	{
		return StringPool.CachedStrings[406] ?? StringPool.DecodeAndCache(406, 0, 0);
	}

	public static string GetString407()
	{
		return StringPool.CachedStrings[407] ?? StringPool.DecodeAndCache(407, 0, 0);
	}

	public static string GetString408()
	{
		return StringPool.CachedStrings[408] ?? StringPool.DecodeAndCache(408, 0, 0);
	}

	public static string GetString409()
	{
		return StringPool.CachedStrings[409] ?? StringPool.DecodeAndCache(409, 0, 0);
	}

	public static string GetString410()
	{
		return StringPool.CachedStrings[410] ?? StringPool.DecodeAndCache(410, 0, 0);
	}

	public static string GetString411()
	{
		return StringPool.CachedStrings[411] ?? StringPool.DecodeAndCache(411, 0, 0);
	}

	public static string GetString412()
	{
		return StringPool.CachedStrings[412] ?? StringPool.DecodeAndCache(412, 0, 0);
	}

	public static string GetString413()
	{
		return StringPool.CachedStrings[413] ?? StringPool.DecodeAndCache(413, 0, 0);
	}

	public static string GetString414()
	{
		return StringPool.CachedStrings[414] ?? StringPool.DecodeAndCache(414, 0, 0);
	}

	public static string GetString415()
	{
		return StringPool.CachedStrings[415] ?? StringPool.DecodeAndCache(415, 0, 0);
	}

	public static string GetString416()
	{
		return StringPool.CachedStrings[416] ?? StringPool.DecodeAndCache(416, 0, 0);
	}

	public static string GetString417()
	{
		return StringPool.CachedStrings[417] ?? StringPool.DecodeAndCache(417, 0, 0);
	}

	public static string GetString418()
	{
		return StringPool.CachedStrings[418] ?? StringPool.DecodeAndCache(418, 0, 0);
	}

	public static string GetString419()
	{
		return StringPool.CachedStrings[419] ?? StringPool.DecodeAndCache(419, 0, 0);
	}

	public static string GetString420()
	{
		return StringPool.CachedStrings[420] ?? StringPool.DecodeAndCache(420, 0, 0);
	}

	public static string GetString421()
	{
		return StringPool.CachedStrings[421] ?? StringPool.DecodeAndCache(421, 0, 0);
	}

	public static string GetString422()
	{
		return StringPool.CachedStrings[422] ?? StringPool.DecodeAndCache(422, 0, 0);
	}

	public static string GetString423()
	{
		return StringPool.CachedStrings[423] ?? StringPool.DecodeAndCache(423, 0, 0);
	}

	public static string GetString424()
	{
		return StringPool.CachedStrings[424] ?? StringPool.DecodeAndCache(424, 0, 0);
	}

	public static string GetString425()
	{
		return StringPool.CachedStrings[425] ?? StringPool.DecodeAndCache(425, 0, 0);
	}

	public static string GetString426()
	{
		return StringPool.CachedStrings[426] ?? StringPool.DecodeAndCache(426, 0, 0);
	}

	public static string GetString427()
	{
		return StringPool.CachedStrings[427] ?? StringPool.DecodeAndCache(427, 0, 0);
	}

	public static string GetString428()
	{
		return StringPool.CachedStrings[428] ?? StringPool.DecodeAndCache(428, 0, 0);
	}

	public static string GetString429()
	{
		return StringPool.CachedStrings[429] ?? StringPool.DecodeAndCache(429, 0, 0);
	}

	public static string GetString430()
	{
		return StringPool.CachedStrings[430] ?? StringPool.DecodeAndCache(430, 0, 0);
	}

	public static string GetString431()
	{
		return StringPool.CachedStrings[431] ?? StringPool.DecodeAndCache(431, 0, 0);
	}

	public static string GetString432()
	{
		return StringPool.CachedStrings[432] ?? StringPool.DecodeAndCache(432, 0, 0);
	}

	public static string GetString433()
	{
		return StringPool.CachedStrings[433] ?? StringPool.DecodeAndCache(433, 0, 0);
	}

	public static string GetString434()
	{
		return StringPool.CachedStrings[434] ?? StringPool.DecodeAndCache(434, 0, 0);
	}

	public static string GetString435()
	{
		return StringPool.CachedStrings[435] ?? StringPool.DecodeAndCache(435, 0, 0);
	}

	public static string GetString436()
	{
		return StringPool.CachedStrings[436] ?? StringPool.DecodeAndCache(436, 0, 0);
	}

	public static string GetString437()
	{
		return StringPool.CachedStrings[437] ?? StringPool.DecodeAndCache(437, 0, 0);
	}

	public static string GetString438()
	{
		return StringPool.CachedStrings[438] ?? StringPool.DecodeAndCache(438, 0, 0);
	}

	public static string GetString439()
	{
		return StringPool.CachedStrings[439] ?? StringPool.DecodeAndCache(439, 0, 0);
	}

	public static string GetString440()
	{
		return StringPool.CachedStrings[440] ?? StringPool.DecodeAndCache(440, 0, 0);
	}

	public static string GetString441()
	{
		return StringPool.CachedStrings[441] ?? StringPool.DecodeAndCache(441, 0, 0);
	}

	public static string GetString442()
	{
		return StringPool.CachedStrings[442] ?? StringPool.DecodeAndCache(442, 0, 0);
	}

	public static string GetString443()
	{
		return StringPool.CachedStrings[443] ?? StringPool.DecodeAndCache(443, 0, 0);
	}

	public static string GetString444()
	{
		return StringPool.CachedStrings[444] ?? StringPool.DecodeAndCache(444, 0, 0);
	}

	public static string GetString445()
	{
		return StringPool.CachedStrings[445] ?? StringPool.DecodeAndCache(445, 0, 0);
	}

	public static string GetString446()
	{
		return StringPool.CachedStrings[446] ?? StringPool.DecodeAndCache(446, 0, 0);
	}

	public static string GetString447()
	{
		return StringPool.CachedStrings[447] ?? StringPool.DecodeAndCache(447, 0, 0);
	}

	public static string GetString448()
	{
		return StringPool.CachedStrings[448] ?? StringPool.DecodeAndCache(448, 0, 0);
	}

	public static string GetString449()
	{
		return StringPool.CachedStrings[449] ?? StringPool.DecodeAndCache(449, 0, 0);
	}

	public static string GetString450()
	{
		return StringPool.CachedStrings[450] ?? StringPool.DecodeAndCache(450, 0, 0);
	}

	public static string GetString451()
	{
		return StringPool.CachedStrings[451] ?? StringPool.DecodeAndCache(451, 0, 0);
	}

	public static string GetString452()
	{
		return StringPool.CachedStrings[452] ?? StringPool.DecodeAndCache(452, 0, 0);
	}

	public static string GetString453()
	{
		return StringPool.CachedStrings[453] ?? StringPool.DecodeAndCache(453, 0, 0);
	}

	public static string GetString454()
	{
		return StringPool.CachedStrings[454] ?? StringPool.DecodeAndCache(454, 0, 0);
	}

	public static string GetString455()
	{
		return StringPool.CachedStrings[455] ?? StringPool.DecodeAndCache(455, 0, 0);
	}

	public static string GetString456()
	{
		return StringPool.CachedStrings[456] ?? StringPool.DecodeAndCache(456, 0, 0);
	}

	public static string GetString457()
	{
		return StringPool.CachedStrings[457] ?? StringPool.DecodeAndCache(457, 0, 0);
	}

	public static string GetString458()
	{
		return StringPool.CachedStrings[458] ?? StringPool.DecodeAndCache(458, 0, 0);
	}

	public static string GetString459()
	{
		return StringPool.CachedStrings[459] ?? StringPool.DecodeAndCache(459, 0, 0);
	}

	public static string GetString460()
	{
		return StringPool.CachedStrings[460] ?? StringPool.DecodeAndCache(460, 0, 0);
	}

	public static string GetString461()
	{
		return StringPool.CachedStrings[461] ?? StringPool.DecodeAndCache(461, 0, 0);
	}

	public static string GetString462()
	{
		return StringPool.CachedStrings[462] ?? StringPool.DecodeAndCache(462, 0, 0);
	}

	public static string GetString463()
	{
		return StringPool.CachedStrings[463] ?? StringPool.DecodeAndCache(463, 0, 0);
	}

	public static string GetString464()
	{
		return StringPool.CachedStrings[464] ?? StringPool.DecodeAndCache(464, 0, 0);
	}

	public static string GetString465()
	{
		return StringPool.CachedStrings[465] ?? StringPool.DecodeAndCache(465, 0, 0);
	}

	public static string GetString466()
	{
		return StringPool.CachedStrings[466] ?? StringPool.DecodeAndCache(466, 0, 0);
	}

	public static string GetString467()
	{
		return StringPool.CachedStrings[467] ?? StringPool.DecodeAndCache(467, 0, 0);
	}

	public static string GetString468()
	{
		return StringPool.CachedStrings[468] ?? StringPool.DecodeAndCache(468, 0, 0);
	}

	public static string GetString469()
	{
		return StringPool.CachedStrings[469] ?? StringPool.DecodeAndCache(469, 0, 0);
	}

	public static string GetString470()
	{
		return StringPool.CachedStrings[470] ?? StringPool.DecodeAndCache(470, 0, 0);
	}

	public static string GetString471()
	{
		return StringPool.CachedStrings[471] ?? StringPool.DecodeAndCache(471, 0, 0);
	}

	public static string GetString472()
	{
		return StringPool.CachedStrings[472] ?? StringPool.DecodeAndCache(472, 0, 0);
	}

	public static string GetString473()
	{
		return StringPool.CachedStrings[473] ?? StringPool.DecodeAndCache(473, 0, 0);
	}

	public static string GetString474()
	{
		return StringPool.CachedStrings[474] ?? StringPool.DecodeAndCache(474, 0, 0);
	}

	public static string GetString475()
	{
		return StringPool.CachedStrings[475] ?? StringPool.DecodeAndCache(475, 0, 0);
	}

	public static string GetString476()
	{
		return StringPool.CachedStrings[476] ?? StringPool.DecodeAndCache(476, 0, 0);
	}

	public static string GetString477()
	{
		return StringPool.CachedStrings[477] ?? StringPool.DecodeAndCache(477, 0, 0);
	}

	public static string GetString478()
	{
		return StringPool.CachedStrings[478] ?? StringPool.DecodeAndCache(478, 0, 0);
	}

	public static string GetString479()
	{
		return StringPool.CachedStrings[479] ?? StringPool.DecodeAndCache(479, 0, 0);
	}

	public static string GetString480()
	{
		return StringPool.CachedStrings[480] ?? StringPool.DecodeAndCache(480, 0, 0);
	}

	public static string GetString481()
	{
		return StringPool.CachedStrings[481] ?? StringPool.DecodeAndCache(481, 0, 0);
	}

	public static string GetString482()
	{
		return StringPool.CachedStrings[482] ?? StringPool.DecodeAndCache(482, 0, 0);
	}

	public static string GetString483()
	{
		return StringPool.CachedStrings[483] ?? StringPool.DecodeAndCache(483, 0, 0);
	}

	public static string GetString484()
	{
		return StringPool.CachedStrings[484] ?? StringPool.DecodeAndCache(484, 0, 0);
	}

	public static string GetString485()
	{
		return StringPool.CachedStrings[485] ?? StringPool.DecodeAndCache(485, 0, 0);
	}

	public static string GetString486()
	{
		return StringPool.CachedStrings[486] ?? StringPool.DecodeAndCache(486, 0, 0);
	}

	public static string GetString487()
	{
		return StringPool.CachedStrings[487] ?? StringPool.DecodeAndCache(487, 0, 0);
	}

	public static string GetString488()
	{
		return StringPool.CachedStrings[488] ?? StringPool.DecodeAndCache(488, 0, 0);
	}

	public static string GetString489()
	{
		return StringPool.CachedStrings[489] ?? StringPool.DecodeAndCache(489, 0, 0);
	}

	public static string GetString490()
	{
		return StringPool.CachedStrings[490] ?? StringPool.DecodeAndCache(490, 0, 0);
	}

	public static string GetString491()
	{
		return StringPool.CachedStrings[491] ?? StringPool.DecodeAndCache(491, 0, 0);
	}

	public static string GetString492()
	{
		return StringPool.CachedStrings[492] ?? StringPool.DecodeAndCache(492, 0, 0);
	}

	public static string GetString493()
	{
		return StringPool.CachedStrings[493] ?? StringPool.DecodeAndCache(493, 0, 0);
	}

	public static string GetString494()
	{
		return StringPool.CachedStrings[494] ?? StringPool.DecodeAndCache(494, 0, 0);
	}

	public static string GetString495()
	{
		return StringPool.CachedStrings[495] ?? StringPool.DecodeAndCache(495, 0, 0);
	}

	public static string GetString496()
	{
		return StringPool.CachedStrings[496] ?? StringPool.DecodeAndCache(496, 0, 0);
	}

	public static string GetString497()
	{
		return StringPool.CachedStrings[497] ?? StringPool.DecodeAndCache(497, 0, 0);
	}

	public static string GetString498()
	{
		return StringPool.CachedStrings[498] ?? StringPool.DecodeAndCache(498, 0, 0);
	}

	public static string GetString499()
	{
		return StringPool.CachedStrings[499] ?? StringPool.DecodeAndCache(499, 0, 0);
	}

	public static string GetString500()
	{
		return StringPool.CachedStrings[500] ?? StringPool.DecodeAndCache(500, 0, 0);
	}

	public static string GetString501()
	{
		return StringPool.CachedStrings[501] ?? StringPool.DecodeAndCache(501, 0, 0);
	}

	public static string GetString502()
	{
		return StringPool.CachedStrings[502] ?? StringPool.DecodeAndCache(502, 0, 0);
	}

	public static string GetString503()
	{
		return StringPool.CachedStrings[503] ?? StringPool.DecodeAndCache(503, 0, 0);
	}

	public static string GetString504()
	{
		return StringPool.CachedStrings[504] ?? StringPool.DecodeAndCache(504, 0, 0);
	}

	public static string GetString505()
	{
		return StringPool.CachedStrings[505] ?? StringPool.DecodeAndCache(505, 0, 0);
	}

	public static string GetString506()
	{
		return StringPool.CachedStrings[506] ?? StringPool.DecodeAndCache(506, 0, 0);
	}

	public static string GetString507()
	{
		return StringPool.CachedStrings[507] ?? StringPool.DecodeAndCache(507, 0, 0);
	}

	public static string GetString508()
	{
		return StringPool.CachedStrings[508] ?? StringPool.DecodeAndCache(508, 0, 0);
	}

	public static string GetString509()
	{
		return StringPool.CachedStrings[509] ?? StringPool.DecodeAndCache(509, 0, 0);
	}

	public static string GetString510()
	{
		return StringPool.CachedStrings[510] ?? StringPool.DecodeAndCache(510, 0, 0);
	}

	public static string GetString511()
	{
		return StringPool.CachedStrings[511] ?? StringPool.DecodeAndCache(511, 0, 0);
	}

	public static string GetString512()
	{
		return StringPool.CachedStrings[512] ?? StringPool.DecodeAndCache(512, 0, 0);
	}

	public static string GetString513()
	{
		return StringPool.CachedStrings[513] ?? StringPool.DecodeAndCache(513, 0, 0);
	}

	public static string GetString514()
	{
		return StringPool.CachedStrings[514] ?? StringPool.DecodeAndCache(514, 0, 0);
	}

	public static string GetString515()
	{
		return StringPool.CachedStrings[515] ?? StringPool.DecodeAndCache(515, 0, 0);
	}

	public static string GetString516()
	{
		return StringPool.CachedStrings[516] ?? StringPool.DecodeAndCache(516, 0, 0);
	}

	public static string GetString1309()
	{
		return StringPool.CachedStrings[1309] ?? StringPool.DecodeAndCache(1309, 0, 0);
	}

	public static string GetString1313()
	{
		return StringPool.CachedStrings[1313] ?? StringPool.DecodeAndCache(1313, 0, 0);
	}

	public static string GetString1316()
	{
		return StringPool.CachedStrings[1316] ?? StringPool.DecodeAndCache(1316, 0, 0);
	}

	public static string GetString1335()
	{
		return StringPool.CachedStrings[1335] ?? StringPool.DecodeAndCache(1335, 0, 0);
	}

	public static string GetString1339()
	{
		return StringPool.CachedStrings[1339] ?? StringPool.DecodeAndCache(1339, 0, 0);
	}

	public static string GetString1388()
	{
		return StringPool.CachedStrings[1388] ?? StringPool.DecodeAndCache(1388, 0, 0);
	}

	public static string GetString1526()
	{
		return StringPool.CachedStrings[1526] ?? StringPool.DecodeAndCache(1526, 0, 0);
	}

	public static string GetString1530()
	{
		return StringPool.CachedStrings[1530] ?? StringPool.DecodeAndCache(1530, 0, 0);
	}

	public static string GetString1550()
	{
		return StringPool.CachedStrings[1550] ?? StringPool.DecodeAndCache(1550, 0, 0);
	}

	public static string GetString1566()
	{
		return StringPool.CachedStrings[1566] ?? StringPool.DecodeAndCache(1566, 0, 0);
	}

	public static string GetString1574()
	{
		return StringPool.CachedStrings[1574] ?? StringPool.DecodeAndCache(1574, 0, 0);
	}

	public static string GetString1580()
	{
		return StringPool.CachedStrings[1580] ?? StringPool.DecodeAndCache(1580, 0, 0);
	}

	public static string GetString1597()
	{
		return StringPool.CachedStrings[1597] ?? StringPool.DecodeAndCache(1597, 0, 0);
	}

	public static string GetString1598()
	{
		return StringPool.CachedStrings[1598] ?? StringPool.DecodeAndCache(1598, 0, 0);
	}

	public static string GetString1599()
	{
		return StringPool.CachedStrings[1599] ?? StringPool.DecodeAndCache(1599, 0, 0);
	}

	public static string GetString1600()
	{
		return StringPool.CachedStrings[1600] ?? StringPool.DecodeAndCache(1600, 0, 0);
	}

	public static string GetString1665()
	{
		return StringPool.CachedStrings[1665] ?? StringPool.DecodeAndCache(1665, 0, 0);
	}

	public static string GetString1666()
	{
		return StringPool.CachedStrings[1666] ?? StringPool.DecodeAndCache(1666, 0, 0);
	}

	public static string GetString1673()
	{
		return StringPool.CachedStrings[1673] ?? StringPool.DecodeAndCache(1673, 0, 0);
	}

	public static string GetString1682()
	{
		return StringPool.CachedStrings[1682] ?? StringPool.DecodeAndCache(1682, 0, 0);
	}

	public static string GetString1707()
	{
		return StringPool.CachedStrings[1707] ?? StringPool.DecodeAndCache(1707, 0, 0);
	}

	public static string GetString1708()
	{
		return StringPool.CachedStrings[1708] ?? StringPool.DecodeAndCache(1708, 0, 0);
	}

	public static string GetString1709()
	{
		return StringPool.CachedStrings[1709] ?? StringPool.DecodeAndCache(1709, 0, 0);
	}

	public static string GetString1710()
	{
		return StringPool.CachedStrings[1710] ?? StringPool.DecodeAndCache(1710, 0, 0);
	}

	public static string GetString1711()
	{
		return StringPool.CachedStrings[1711] ?? StringPool.DecodeAndCache(1711, 0, 0);
	}

	public static string GetString1712()
	{
		return StringPool.CachedStrings[1712] ?? StringPool.DecodeAndCache(1712, 0, 0);
	}

	public static string GetString1713()
	{
		return StringPool.CachedStrings[1713] ?? StringPool.DecodeAndCache(1713, 0, 0);
	}

	public static string GetString1714()
	{
		return StringPool.CachedStrings[1714] ?? StringPool.DecodeAndCache(1714, 0, 0);
	}

	public static string GetString1715()
	{
		return StringPool.CachedStrings[1715] ?? StringPool.DecodeAndCache(1715, 0, 0);
	}

	public static string GetString1716()
	{
		return StringPool.CachedStrings[1716] ?? StringPool.DecodeAndCache(1716, 0, 0);
	}

	public static string GetString1717()
	{
		return StringPool.CachedStrings[1717] ?? StringPool.DecodeAndCache(1717, 0, 0);
	}

	public static string GetString1718()
	{
		return StringPool.CachedStrings[1718] ?? StringPool.DecodeAndCache(1718, 0, 0);
	}

	public static string GetString1721()
	{
		return StringPool.CachedStrings[1721] ?? StringPool.DecodeAndCache(1721, 0, 0);
	}

	public static string GetString1722()
	{
		return StringPool.CachedStrings[1722] ?? StringPool.DecodeAndCache(1722, 0, 0);
	}

	public static string GetString1723()
	{
		return StringPool.CachedStrings[1723] ?? StringPool.DecodeAndCache(1723, 0, 0);
	}

	public static string GetString1724()
	{
		return StringPool.CachedStrings[1724] ?? StringPool.DecodeAndCache(1724, 0, 0);
	}

	public static string GetString1747()
	{
		return StringPool.CachedStrings[1747] ?? StringPool.DecodeAndCache(1747, 0, 0);
	}

	public static string GetString1750()
	{
		return StringPool.CachedStrings[1750] ?? StringPool.DecodeAndCache(1750, 0, 0);
	}

	public static string GetString1779()
	{
		return StringPool.CachedStrings[1779] ?? StringPool.DecodeAndCache(1779, 0, 0);
	}

	public static string GetString1780()
	{
		return StringPool.CachedStrings[1780] ?? StringPool.DecodeAndCache(1780, 0, 0);
	}

	public static string GetString1853()
	{
		return StringPool.CachedStrings[1853] ?? StringPool.DecodeAndCache(1853, 0, 0);
	}

	public static string GetString1856()
	{
		return StringPool.CachedStrings[1856] ?? StringPool.DecodeAndCache(1856, 0, 0);
	}

	public static string GetString1857()
	{
		return StringPool.CachedStrings[1857] ?? StringPool.DecodeAndCache(1857, 0, 0);
	}

	public static string GetString1858()
	{
		return StringPool.CachedStrings[1858] ?? StringPool.DecodeAndCache(1858, 0, 0);
	}

	public static string GetString1859()
	{
		return StringPool.CachedStrings[1859] ?? StringPool.DecodeAndCache(1859, 0, 0);
	}

	public static string GetString1860()
	{
		return StringPool.CachedStrings[1860] ?? StringPool.DecodeAndCache(1860, 0, 0);
	}

	public static string GetString1861()
	{
		return StringPool.CachedStrings[1861] ?? StringPool.DecodeAndCache(1861, 0, 0);
	}

	public static string GetString1862()
	{
		return StringPool.CachedStrings[1862] ?? StringPool.DecodeAndCache(1862, 0, 0);
	}

	public static string GetString1863()
	{
		return StringPool.CachedStrings[1863] ?? StringPool.DecodeAndCache(1863, 0, 0);
	}

	public static string GetString1864()
	{
		return StringPool.CachedStrings[1864] ?? StringPool.DecodeAndCache(1864, 0, 0);
	}

	public static string GetString1865()
	{
		return StringPool.CachedStrings[1865] ?? StringPool.DecodeAndCache(1865, 0, 0);
	}

	public static string GetString1866()
	{
		return StringPool.CachedStrings[1866] ?? StringPool.DecodeAndCache(1866, 0, 0);
	}

	public static string GetString1867()
	{
		return StringPool.CachedStrings[1867] ?? StringPool.DecodeAndCache(1867, 0, 0);
	}

	public static string GetString1868()
	{
		return StringPool.CachedStrings[1868] ?? StringPool.DecodeAndCache(1868, 0, 0);
	}

	public static string GetString1869()
	{
		return StringPool.CachedStrings[1869] ?? StringPool.DecodeAndCache(1869, 0, 0);
	}

	public static string GetString1870()
	{
		return StringPool.CachedStrings[1870] ?? StringPool.DecodeAndCache(1870, 0, 0);
	}

	public static string GetString1871()
	{
		return StringPool.CachedStrings[1871] ?? StringPool.DecodeAndCache(1871, 0, 0);
	}

	public static string GetString1872()
	{
		return StringPool.CachedStrings[1872] ?? StringPool.DecodeAndCache(1872, 0, 0);
	}

	public static string GetString1873()
	{
		return StringPool.CachedStrings[1873] ?? StringPool.DecodeAndCache(1873, 0, 0);
	}

	public static string GetString1901()
	{
		return StringPool.CachedStrings[1901] ?? StringPool.DecodeAndCache(1901, 0, 0);
	}

	public static string GetString1905()
	{
		return StringPool.CachedStrings[1905] ?? StringPool.DecodeAndCache(1905, 0, 0);
	}

	public static string GetString1914()
	{
		return StringPool.CachedStrings[1914] ?? StringPool.DecodeAndCache(1914, 0, 0);
	}

	public static string GetString1917()
	{
		return StringPool.CachedStrings[1917] ?? StringPool.DecodeAndCache(1917, 0, 0);
	}

	public static string GetString1939()
	{
		return StringPool.CachedStrings[1939] ?? StringPool.DecodeAndCache(1939, 0, 0);
	}

	public static string GetString1959()
	{
		return StringPool.CachedStrings[1959] ?? StringPool.DecodeAndCache(1959, 0, 0);
	}

	public static string GetString1996()
	{
		return StringPool.CachedStrings[1996] ?? StringPool.DecodeAndCache(1996, 0, 0);
	}

	public static string GetString2001()
	{
		return StringPool.CachedStrings[2001] ?? StringPool.DecodeAndCache(2001, 0, 0);
	}

	public static string GetString2018()
	{
		return StringPool.CachedStrings[2018] ?? StringPool.DecodeAndCache(2018, 0, 0);
	}

	public static string GetString2019()
	{
		return StringPool.CachedStrings[2019] ?? StringPool.DecodeAndCache(2019, 0, 0);
	}

	public static string GetString2020()
	{
		return StringPool.CachedStrings[2020] ?? StringPool.DecodeAndCache(2020, 0, 0);
	}

	public static string GetString2021()
	{
		return StringPool.CachedStrings[2021] ?? StringPool.DecodeAndCache(2021, 0, 0);
	}

	public static string GetString2054()
	{
		return StringPool.CachedStrings[2054] ?? StringPool.DecodeAndCache(2054, 0, 0);
	}

	public static string GetString2074()
	{
		return StringPool.CachedStrings[2074] ?? StringPool.DecodeAndCache(2074, 0, 0);
	}

	public static string GetString2082()
	{
		return StringPool.CachedStrings[2082] ?? StringPool.DecodeAndCache(2082, 0, 0);
	}

	public static string GetString2083()
	{
		return StringPool.CachedStrings[2083] ?? StringPool.DecodeAndCache(2083, 0, 0);
	}

	public static string GetString2084()
	{
		return StringPool.CachedStrings[2084] ?? StringPool.DecodeAndCache(2084, 0, 0);
	}

	public static string GetString2131()
	{
		return StringPool.CachedStrings[2131] ?? StringPool.DecodeAndCache(2131, 0, 0);
	}

	public static string GetString2139()
	{
		return StringPool.CachedStrings[2139] ?? StringPool.DecodeAndCache(2139, 0, 0);
	}

	public static string GetString2179()
	{
		return StringPool.CachedStrings[2179] ?? StringPool.DecodeAndCache(2179, 0, 0);
	}

	public static string GetString2181()
	{
		return StringPool.CachedStrings[2181] ?? StringPool.DecodeAndCache(2181, 0, 0);
	}

	public static string GetString2182()
	{
		return StringPool.CachedStrings[2182] ?? StringPool.DecodeAndCache(2182, 0, 0);
	}

	public static string GetString2183()
	{
		return StringPool.CachedStrings[2183] ?? StringPool.DecodeAndCache(2183, 0, 0);
	}

	public static string GetString2184()
	{
		return StringPool.CachedStrings[2184] ?? StringPool.DecodeAndCache(2184, 0, 0);
	}

	public static string GetString2185()
	{
		return StringPool.CachedStrings[2185] ?? StringPool.DecodeAndCache(2185, 0, 0);
	}

	public static string GetString2186()
	{
		return StringPool.CachedStrings[2186] ?? StringPool.DecodeAndCache(2186, 0, 0);
	}

	public static string GetString2187()
	{
		return StringPool.CachedStrings[2187] ?? StringPool.DecodeAndCache(2187, 0, 0);
	}

	public static string GetString2188()
	{
		return StringPool.CachedStrings[2188] ?? StringPool.DecodeAndCache(2188, 0, 0);
	}

	public static string GetString2189()
	{
		return StringPool.CachedStrings[2189] ?? StringPool.DecodeAndCache(2189, 0, 0);
	}

	public static string GetString2190()
	{
		return StringPool.CachedStrings[2190] ?? StringPool.DecodeAndCache(2190, 0, 0);
	}

	public static string GetString2216()
	{
		return StringPool.CachedStrings[2216] ?? StringPool.DecodeAndCache(2216, 0, 0);
	}

	public static string GetString2217()
	{
		return StringPool.CachedStrings[2217] ?? StringPool.DecodeAndCache(2217, 0, 0);
	}

	public static string GetString2218()
	{
		return StringPool.CachedStrings[2218] ?? StringPool.DecodeAndCache(2218, 0, 0);
	}

	public static string GetString2219()
	{
		return StringPool.CachedStrings[2219] ?? StringPool.DecodeAndCache(2219, 0, 0);
	}

	public static string GetString2220()
	{
		return StringPool.CachedStrings[2220] ?? StringPool.DecodeAndCache(2220, 0, 0);
	}

	public static string GetString2221()
	{
		return StringPool.CachedStrings[2221] ?? StringPool.DecodeAndCache(2221, 0, 0);
	}

	public static string GetString2222()
	{
		return StringPool.CachedStrings[2222] ?? StringPool.DecodeAndCache(2222, 0, 0);
	}

	public static string GetString2223()
	{
		return StringPool.CachedStrings[2223] ?? StringPool.DecodeAndCache(2223, 0, 0);
	}

	public static string GetString2224()
	{
		return StringPool.CachedStrings[2224] ?? StringPool.DecodeAndCache(2224, 0, 0);
	}

	public static string GetString2225()
	{
		return StringPool.CachedStrings[2225] ?? StringPool.DecodeAndCache(2225, 0, 0);
	}

	public static string GetString2226()
	{
		return StringPool.CachedStrings[2226] ?? StringPool.DecodeAndCache(2226, 0, 0);
	}

	public static string GetString2227()
	{
		return StringPool.CachedStrings[2227] ?? StringPool.DecodeAndCache(2227, 0, 0);
	}

	public static string GetString2228()
	{
		return StringPool.CachedStrings[2228] ?? StringPool.DecodeAndCache(2228, 0, 0);
	}

	public static string GetString2229()
	{
		return StringPool.CachedStrings[2229] ?? StringPool.DecodeAndCache(2229, 0, 0);
	}

	public static string GetString2230()
	{
		return StringPool.CachedStrings[2230] ?? StringPool.DecodeAndCache(2230, 0, 0);
	}

	public static string GetString2232()
	{
		return StringPool.CachedStrings[2232] ?? StringPool.DecodeAndCache(2232, 0, 0);
	}

	public static string GetString2233()
	{
		return StringPool.CachedStrings[2233] ?? StringPool.DecodeAndCache(2233, 0, 0);
	}

	public static string GetString2234()
	{
		return StringPool.CachedStrings[2234] ?? StringPool.DecodeAndCache(2234, 0, 0);
	}

	public static string GetString2237()
	{
		return StringPool.CachedStrings[2237] ?? StringPool.DecodeAndCache(2237, 0, 0);
	}

	public static string GetString2294()
	{
		return StringPool.CachedStrings[2294] ?? StringPool.DecodeAndCache(2294, 0, 0);
	}

	public static string GetString2341()
	{
		return StringPool.CachedStrings[2341] ?? StringPool.DecodeAndCache(2341, 0, 0);
	}

	public static string GetString2351()
	{
		return StringPool.CachedStrings[2351] ?? StringPool.DecodeAndCache(2351, 0, 0);
	}

	public static string GetString2353()
	{
		return StringPool.CachedStrings[2353] ?? StringPool.DecodeAndCache(2353, 0, 0);
	}

	public static string GetString2368()
	{
		return StringPool.CachedStrings[2368] ?? StringPool.DecodeAndCache(2368, 0, 0);
	}

	public static string GetString2390()
	{
		return StringPool.CachedStrings[2390] ?? StringPool.DecodeAndCache(2390, 0, 0);
	}

	public static string GetString2391()
	{
		return StringPool.CachedStrings[2391] ?? StringPool.DecodeAndCache(2391, 0, 0);
	}

	public static string GetString2433()
	{
		return StringPool.CachedStrings[2433] ?? StringPool.DecodeAndCache(2433, 0, 0);
	}

	public static string GetString2523()
	{
		return StringPool.CachedStrings[2523] ?? StringPool.DecodeAndCache(2523, 0, 0);
	}

	public static string GetString2537()
	{
		return StringPool.CachedStrings[2537] ?? StringPool.DecodeAndCache(2537, 0, 0);
	}

	public static string GetString2538()
	{
		return StringPool.CachedStrings[2538] ?? StringPool.DecodeAndCache(2538, 0, 0);
	}

	public static string GetString2539()
	{
		return StringPool.CachedStrings[2539] ?? StringPool.DecodeAndCache(2539, 0, 0);
	}

	public static string GetString2540()
	{
		return StringPool.CachedStrings[2540] ?? StringPool.DecodeAndCache(2540, 0, 0);
	}

	public static string GetString2541()
	{
		return StringPool.CachedStrings[2541] ?? StringPool.DecodeAndCache(2541, 0, 0);
	}

	public static string GetString2542()
	{
		return StringPool.CachedStrings[2542] ?? StringPool.DecodeAndCache(2542, 0, 0);
	}

	public static string GetString2563()
	{
		return StringPool.CachedStrings[2563] ?? StringPool.DecodeAndCache(2563, 0, 0);
	}

	public static string GetString2580()
	{
		return StringPool.CachedStrings[2580] ?? StringPool.DecodeAndCache(2580, 0, 0);
	}

	public static string GetString2584()
	{
		return StringPool.CachedStrings[2584] ?? StringPool.DecodeAndCache(2584, 0, 0);
	}

	public static string GetString2602()
	{
		return StringPool.CachedStrings[2602] ?? StringPool.DecodeAndCache(2602, 0, 0);
	}

	public static string GetString2603()
	{
		return StringPool.CachedStrings[2603] ?? StringPool.DecodeAndCache(2603, 0, 0);
	}

	public static string GetString2604()
	{
		return StringPool.CachedStrings[2604] ?? StringPool.DecodeAndCache(2604, 0, 0);
	}

	public static string GetString2605()
	{
		return StringPool.CachedStrings[2605] ?? StringPool.DecodeAndCache(2605, 0, 0);
	}

	/// <summary>
	/// From here through GetString2914, slots 2821 to 2914 each have one accessor, 94 in all.
	/// </summary>
	public static string GetString2821()
	{
		return StringPool.CachedStrings[2821] ?? StringPool.DecodeAndCache(2821, 0, 0);
	}

	public static string GetString2822()
	{
		return StringPool.CachedStrings[2822] ?? StringPool.DecodeAndCache(2822, 0, 0);
	}

	public static string GetString2823()
	{
		return StringPool.CachedStrings[2823] ?? StringPool.DecodeAndCache(2823, 0, 0);
	}

	public static string GetString2824()
	{
		return StringPool.CachedStrings[2824] ?? StringPool.DecodeAndCache(2824, 0, 0);
	}

	public static string GetString2825()
	{
		return StringPool.CachedStrings[2825] ?? StringPool.DecodeAndCache(2825, 0, 0);
	}

	public static string GetString2826()
	{
		return StringPool.CachedStrings[2826] ?? StringPool.DecodeAndCache(2826, 0, 0);
	}

	public static string GetString2827()
	{
		return StringPool.CachedStrings[2827] ?? StringPool.DecodeAndCache(2827, 0, 0);
	}

	public static string GetString2828()
	{
		return StringPool.CachedStrings[2828] ?? StringPool.DecodeAndCache(2828, 0, 0);
	}

	public static string GetString2829()
	{
		return StringPool.CachedStrings[2829] ?? StringPool.DecodeAndCache(2829, 0, 0);
	}

	public static string GetString2830()
	{
		return StringPool.CachedStrings[2830] ?? StringPool.DecodeAndCache(2830, 0, 0);
	}

	public static string GetString2831()
	{
		return StringPool.CachedStrings[2831] ?? StringPool.DecodeAndCache(2831, 0, 0);
	}

	public static string GetString2832()
	{
		return StringPool.CachedStrings[2832] ?? StringPool.DecodeAndCache(2832, 0, 0);
	}

	public static string GetString2833()
	{
		return StringPool.CachedStrings[2833] ?? StringPool.DecodeAndCache(2833, 0, 0);
	}

	public static string GetString2834()
	{
		return StringPool.CachedStrings[2834] ?? StringPool.DecodeAndCache(2834, 0, 0);
	}

	public static string GetString2835()
	{
		return StringPool.CachedStrings[2835] ?? StringPool.DecodeAndCache(2835, 0, 0);
	}

	public static string GetString2836()
	{
		return StringPool.CachedStrings[2836] ?? StringPool.DecodeAndCache(2836, 0, 0);
	}

	public static string GetString2837()
	{
		return StringPool.CachedStrings[2837] ?? StringPool.DecodeAndCache(2837, 0, 0);
	}

	public static string GetString2838()
	{
		return StringPool.CachedStrings[2838] ?? StringPool.DecodeAndCache(2838, 0, 0);
	}

	public static string GetString2839()
	{
		return StringPool.CachedStrings[2839] ?? StringPool.DecodeAndCache(2839, 0, 0);
	}

	public static string GetString2840()
	{
		return StringPool.CachedStrings[2840] ?? StringPool.DecodeAndCache(2840, 0, 0);
	}

	public static string GetString2841()
	{
		return StringPool.CachedStrings[2841] ?? StringPool.DecodeAndCache(2841, 0, 0);
	}

	public static string GetString2842()
	{
		return StringPool.CachedStrings[2842] ?? StringPool.DecodeAndCache(2842, 0, 0);
	}

	public static string GetString2843()
	{
		return StringPool.CachedStrings[2843] ?? StringPool.DecodeAndCache(2843, 0, 0);
	}

	public static string GetString2844()
	{
		return StringPool.CachedStrings[2844] ?? StringPool.DecodeAndCache(2844, 0, 0);
	}

	public static string GetString2845()
	{
		return StringPool.CachedStrings[2845] ?? StringPool.DecodeAndCache(2845, 0, 0);
	}

	public static string GetString2846()
	{
		return StringPool.CachedStrings[2846] ?? StringPool.DecodeAndCache(2846, 0, 0);
	}

	public static string GetString2847()
	{
		return StringPool.CachedStrings[2847] ?? StringPool.DecodeAndCache(2847, 0, 0);
	}

	public static string GetString2848()
	{
		return StringPool.CachedStrings[2848] ?? StringPool.DecodeAndCache(2848, 0, 0);
	}

	public static string GetString2849()
	{
		return StringPool.CachedStrings[2849] ?? StringPool.DecodeAndCache(2849, 0, 0);
	}

	public static string GetString2850()
	{
		return StringPool.CachedStrings[2850] ?? StringPool.DecodeAndCache(2850, 0, 0);
	}

	public static string GetString2851()
	{
		return StringPool.CachedStrings[2851] ?? StringPool.DecodeAndCache(2851, 0, 0);
	}

	public static string GetString2852()
	{
		return StringPool.CachedStrings[2852] ?? StringPool.DecodeAndCache(2852, 0, 0);
	}

	public static string GetString2853()
	{
		return StringPool.CachedStrings[2853] ?? StringPool.DecodeAndCache(2853, 0, 0);
	}

	public static string GetString2854()
	{
		return StringPool.CachedStrings[2854] ?? StringPool.DecodeAndCache(2854, 0, 0);
	}

	public static string GetString2855()
	{
		return StringPool.CachedStrings[2855] ?? StringPool.DecodeAndCache(2855, 0, 0);
	}

	public static string GetString2856()
	{
		return StringPool.CachedStrings[2856] ?? StringPool.DecodeAndCache(2856, 0, 0);
	}

	public static string GetString2857()
	{
		return StringPool.CachedStrings[2857] ?? StringPool.DecodeAndCache(2857, 0, 0);
	}

	public static string GetString2858()
	{
		return StringPool.CachedStrings[2858] ?? StringPool.DecodeAndCache(2858, 0, 0);
	}

	public static string GetString2859()
	{
		return StringPool.CachedStrings[2859] ?? StringPool.DecodeAndCache(2859, 0, 0);
	}

	public static string GetString2860()
	{
		return StringPool.CachedStrings[2860] ?? StringPool.DecodeAndCache(2860, 0, 0);
	}

	public static string GetString2861()
	{
		return StringPool.CachedStrings[2861] ?? StringPool.DecodeAndCache(2861, 0, 0);
	}

	public static string GetString2862()
	{
		return StringPool.CachedStrings[2862] ?? StringPool.DecodeAndCache(2862, 0, 0);
	}

	public static string GetString2863()
	{
		return StringPool.CachedStrings[2863] ?? StringPool.DecodeAndCache(2863, 0, 0);
	}

	public static string GetString2864()
	{
		return StringPool.CachedStrings[2864] ?? StringPool.DecodeAndCache(2864, 0, 0);
	}

	public static string GetString2865()
	{
		return StringPool.CachedStrings[2865] ?? StringPool.DecodeAndCache(2865, 0, 0);
	}

	public static string GetString2866()
	{
		return StringPool.CachedStrings[2866] ?? StringPool.DecodeAndCache(2866, 0, 0);
	}

	public static string GetString2867()
	{
		return StringPool.CachedStrings[2867] ?? StringPool.DecodeAndCache(2867, 0, 0);
	}

	public static string GetString2868()
	{
		return StringPool.CachedStrings[2868] ?? StringPool.DecodeAndCache(2868, 0, 0);
	}

	public static string GetString2869()
	{
		return StringPool.CachedStrings[2869] ?? StringPool.DecodeAndCache(2869, 0, 0);
	}

	public static string GetString2870()
	{
		return StringPool.CachedStrings[2870] ?? StringPool.DecodeAndCache(2870, 0, 0);
	}

	public static string GetString2871()
	{
		return StringPool.CachedStrings[2871] ?? StringPool.DecodeAndCache(2871, 0, 0);
	}

	public static string GetString2872()
	{
		return StringPool.CachedStrings[2872] ?? StringPool.DecodeAndCache(2872, 0, 0);
	}

	public static string GetString2873()
	{
		return StringPool.CachedStrings[2873] ?? StringPool.DecodeAndCache(2873, 0, 0);
	}

	public static string GetString2874()
	{
		return StringPool.CachedStrings[2874] ?? StringPool.DecodeAndCache(2874, 0, 0);
	}

	public static string GetString2875()
	{
		return StringPool.CachedStrings[2875] ?? StringPool.DecodeAndCache(2875, 0, 0);
	}

	public static string GetString2876()
	{
		return StringPool.CachedStrings[2876] ?? StringPool.DecodeAndCache(2876, 0, 0);
	}

	public static string GetString2877()
	{
		return StringPool.CachedStrings[2877] ?? StringPool.DecodeAndCache(2877, 0, 0);
	}

	public static string GetString2878()
	{
		return StringPool.CachedStrings[2878] ?? StringPool.DecodeAndCache(2878, 0, 0);
	}

	public static string GetString2879()
	{
		return StringPool.CachedStrings[2879] ?? StringPool.DecodeAndCache(2879, 0, 0);
	}

	public static string GetString2880()
	{
		return StringPool.CachedStrings[2880] ?? StringPool.DecodeAndCache(2880, 0, 0);
	}

	public static string GetString2881()
	{
		return StringPool.CachedStrings[2881] ?? StringPool.DecodeAndCache(2881, 0, 0);
	}

	public static string GetString2882()
	{
		return StringPool.CachedStrings[2882] ?? StringPool.DecodeAndCache(2882, 0, 0);
	}

	public static string GetString2883()
	{
		return StringPool.CachedStrings[2883] ?? StringPool.DecodeAndCache(2883, 0, 0);
	}

	public static string GetString2884()
	{
		return StringPool.CachedStrings[2884] ?? StringPool.DecodeAndCache(2884, 0, 0);
	}

	public static string GetString2885()
	{
		return StringPool.CachedStrings[2885] ?? StringPool.DecodeAndCache(2885, 0, 0);
	}

	public static string GetString2886()
	{
		return StringPool.CachedStrings[2886] ?? StringPool.DecodeAndCache(2886, 0, 0);
	}

	public static string GetString2887()
	{
		return StringPool.CachedStrings[2887] ?? StringPool.DecodeAndCache(2887, 0, 0);
	}

	public static string GetString2888()
	{
		return StringPool.CachedStrings[2888] ?? StringPool.DecodeAndCache(2888, 0, 0);
	}

	public static string GetString2889()
	{
		return StringPool.CachedStrings[2889] ?? StringPool.DecodeAndCache(2889, 0, 0);
	}

	public static string GetString2890()
	{
		return StringPool.CachedStrings[2890] ?? StringPool.DecodeAndCache(2890, 0, 0);
	}

	public static string GetString2891()
	{
		return StringPool.CachedStrings[2891] ?? StringPool.DecodeAndCache(2891, 0, 0);
	}

	public static string GetString2892()
	{
		return StringPool.CachedStrings[2892] ?? StringPool.DecodeAndCache(2892, 0, 0);
	}

	public static string GetString2893()
	{
		return StringPool.CachedStrings[2893] ?? StringPool.DecodeAndCache(2893, 0, 0);
	}

	public static string GetString2894()
	{
		return StringPool.CachedStrings[2894] ?? StringPool.DecodeAndCache(2894, 0, 0);
	}

	public static string GetString2895()
	{
		return StringPool.CachedStrings[2895] ?? StringPool.DecodeAndCache(2895, 0, 0);
	}

	public static string GetString2896()
	{
		return StringPool.CachedStrings[2896] ?? StringPool.DecodeAndCache(2896, 0, 0);
	}

	public static string GetString2897()
	{
		return StringPool.CachedStrings[2897] ?? StringPool.DecodeAndCache(2897, 0, 0);
	}

	public static string GetString2898()
	{
		return StringPool.CachedStrings[2898] ?? StringPool.DecodeAndCache(2898, 0, 0);
	}

	public static string GetString2899()
	{
		return StringPool.CachedStrings[2899] ?? StringPool.DecodeAndCache(2899, 0, 0);
	}

	public static string GetString2900()
	{
		return StringPool.CachedStrings[2900] ?? StringPool.DecodeAndCache(2900, 0, 0);
	}

	public static string GetString2901()
	{
		return StringPool.CachedStrings[2901] ?? StringPool.DecodeAndCache(2901, 0, 0);
	}

	public static string GetString2902()
	{
		return StringPool.CachedStrings[2902] ?? StringPool.DecodeAndCache(2902, 0, 0);
	}

	public static string GetString2903()
	{
		return StringPool.CachedStrings[2903] ?? StringPool.DecodeAndCache(2903, 0, 0);
	}

	public static string GetString2904()
	{
		return StringPool.CachedStrings[2904] ?? StringPool.DecodeAndCache(2904, 0, 0);
	}

	public static string GetString2905()
	{
		return StringPool.CachedStrings[2905] ?? StringPool.DecodeAndCache(2905, 0, 0);
	}

	public static string GetString2906()
	{
		return StringPool.CachedStrings[2906] ?? StringPool.DecodeAndCache(2906, 0, 0);
	}

	public static string GetString2907()
	{
		return StringPool.CachedStrings[2907] ?? StringPool.DecodeAndCache(2907, 0, 0);
	}

	public static string GetString2908()
	{
		return StringPool.CachedStrings[2908] ?? StringPool.DecodeAndCache(2908, 0, 0);
	}

	public static string GetString2909()
	{
		return StringPool.CachedStrings[2909] ?? StringPool.DecodeAndCache(2909, 0, 0);
	}

	public static string GetString2910()
	{
		return StringPool.CachedStrings[2910] ?? StringPool.DecodeAndCache(2910, 0, 0);
	}

	public static string GetString2911()
	{
		return StringPool.CachedStrings[2911] ?? StringPool.DecodeAndCache(2911, 0, 0);
	}

	public static string GetString2912()
	{
		return StringPool.CachedStrings[2912] ?? StringPool.DecodeAndCache(2912, 0, 0);
	}

	public static string GetString2913()
	{
		return StringPool.CachedStrings[2913] ?? StringPool.DecodeAndCache(2913, 0, 0);
	}

	public static string GetString2914()
	{
		return StringPool.CachedStrings[2914] ?? StringPool.DecodeAndCache(2914, 0, 0);
	}

	public static string GetString2976()
	{
		return StringPool.CachedStrings[2976] ?? StringPool.DecodeAndCache(2976, 0, 0);
	}

	public static string GetString2977()
	{
		return StringPool.CachedStrings[2977] ?? StringPool.DecodeAndCache(2977, 0, 0);
	}

	public static string GetString2979()
	{
		return StringPool.CachedStrings[2979] ?? StringPool.DecodeAndCache(2979, 0, 0);
	}

	public static string GetString2980()
	{
		return StringPool.CachedStrings[2980] ?? StringPool.DecodeAndCache(2980, 0, 0);
	}

	public static string GetString2981()
	{
		return StringPool.CachedStrings[2981] ?? StringPool.DecodeAndCache(2981, 0, 0);
	}

	public static string GetString2982()
	{
		return StringPool.CachedStrings[2982] ?? StringPool.DecodeAndCache(2982, 0, 0);
	}

	public static string GetString2984()
	{
		return StringPool.CachedStrings[2984] ?? StringPool.DecodeAndCache(2984, 0, 0);
	}

	public static string GetString3016()
	{
		return StringPool.CachedStrings[3016] ?? StringPool.DecodeAndCache(3016, 0, 0);
	}

	public static string GetString3068()
	{
		return StringPool.CachedStrings[3068] ?? StringPool.DecodeAndCache(3068, 0, 0);
	}

	public static string GetString3141()
	{
		return StringPool.CachedStrings[3141] ?? StringPool.DecodeAndCache(3141, 0, 0);
	}

	public static string GetString3290()
	{
		return StringPool.CachedStrings[3290] ?? StringPool.DecodeAndCache(3290, 0, 0);
	}

	public static string GetString3291()
	{
		return StringPool.CachedStrings[3291] ?? StringPool.DecodeAndCache(3291, 0, 0);
	}

	public static string GetString3398()
	{
		return StringPool.CachedStrings[3398] ?? StringPool.DecodeAndCache(3398, 0, 0);
	}

	public static string GetString3399()
	{
		return StringPool.CachedStrings[3399] ?? StringPool.DecodeAndCache(3399, 0, 0);
	}

	public static string GetString3439()
	{
		return StringPool.CachedStrings[3439] ?? StringPool.DecodeAndCache(3439, 0, 0);
	}

	public static string GetString3440()
	{
		return StringPool.CachedStrings[3440] ?? StringPool.DecodeAndCache(3440, 0, 0);
	}

	public static string GetString3441()
	{
		return StringPool.CachedStrings[3441] ?? StringPool.DecodeAndCache(3441, 0, 0);
	}

	public static string GetString3442()
	{
		return StringPool.CachedStrings[3442] ?? StringPool.DecodeAndCache(3442, 0, 0);
	}

	public static string GetString3659()
	{
		return StringPool.CachedStrings[3659] ?? StringPool.DecodeAndCache(3659, 0, 0);
	}

	public static string GetString3660()
	{
		return StringPool.CachedStrings[3660] ?? StringPool.DecodeAndCache(3660, 0, 0);
	}

	public static string GetString3662()
	{
		return StringPool.CachedStrings[3662] ?? StringPool.DecodeAndCache(3662, 0, 0);
	}

	public static string GetString3663()
	{
		return StringPool.CachedStrings[3663] ?? StringPool.DecodeAndCache(3663, 0, 0);
	}

	public static string GetString3692()
	{
		return StringPool.CachedStrings[3692] ?? StringPool.DecodeAndCache(3692, 0, 0);
	}

	public static string GetString3700()
	{
		return StringPool.CachedStrings[3700] ?? StringPool.DecodeAndCache(3700, 0, 0);
	}

	public static string GetString3701()
	{
		return StringPool.CachedStrings[3701] ?? StringPool.DecodeAndCache(3701, 0, 0);
	}

	public static string GetString3702()
	{
		return StringPool.CachedStrings[3702] ?? StringPool.DecodeAndCache(3702, 0, 0);
	}

	public static string GetString3724()
	{
		return StringPool.CachedStrings[3724] ?? StringPool.DecodeAndCache(3724, 0, 0);
	}

	/// <summary>
	/// From here through GetString3829, slots 3793 to 3829 each have one accessor, 37 in all.
	/// </summary>
	public static string GetString3793()
	{
		return StringPool.CachedStrings[3793] ?? StringPool.DecodeAndCache(3793, 0, 0);
	}

	public static string GetString3794()
	{
		return StringPool.CachedStrings[3794] ?? StringPool.DecodeAndCache(3794, 0, 0);
	}

	public static string GetString3795()
	{
		return StringPool.CachedStrings[3795] ?? StringPool.DecodeAndCache(3795, 0, 0);
	}

	public static string GetString3796()
	{
		return StringPool.CachedStrings[3796] ?? StringPool.DecodeAndCache(3796, 0, 0);
	}

	public static string GetString3797()
	{
		return StringPool.CachedStrings[3797] ?? StringPool.DecodeAndCache(3797, 0, 0);
	}

	public static string GetString3798()
	{
		return StringPool.CachedStrings[3798] ?? StringPool.DecodeAndCache(3798, 0, 0);
	}

	public static string GetString3799()
	{
		return StringPool.CachedStrings[3799] ?? StringPool.DecodeAndCache(3799, 0, 0);
	}

	public static string GetString3800()
	{
		return StringPool.CachedStrings[3800] ?? StringPool.DecodeAndCache(3800, 0, 0);
	}

	public static string GetString3801()
	{
		return StringPool.CachedStrings[3801] ?? StringPool.DecodeAndCache(3801, 0, 0);
	}

	public static string GetString3802()
	{
		return StringPool.CachedStrings[3802] ?? StringPool.DecodeAndCache(3802, 0, 0);
	}

	public static string GetString3803()
	{
		return StringPool.CachedStrings[3803] ?? StringPool.DecodeAndCache(3803, 0, 0);
	}

	public static string GetString3804()
	{
		return StringPool.CachedStrings[3804] ?? StringPool.DecodeAndCache(3804, 0, 0);
	}

	public static string GetString3805()
	{
		return StringPool.CachedStrings[3805] ?? StringPool.DecodeAndCache(3805, 0, 0);
	}

	public static string GetString3806()
	{
		return StringPool.CachedStrings[3806] ?? StringPool.DecodeAndCache(3806, 0, 0);
	}

	public static string GetString3807()
	{
		return StringPool.CachedStrings[3807] ?? StringPool.DecodeAndCache(3807, 0, 0);
	}

	public static string GetString3808()
	{
		return StringPool.CachedStrings[3808] ?? StringPool.DecodeAndCache(3808, 0, 0);
	}

	public static string GetString3809()
	{
		return StringPool.CachedStrings[3809] ?? StringPool.DecodeAndCache(3809, 0, 0);
	}

	public static string GetString3810()
	{
		return StringPool.CachedStrings[3810] ?? StringPool.DecodeAndCache(3810, 0, 0);
	}

	public static string GetString3811()
	{
		return StringPool.CachedStrings[3811] ?? StringPool.DecodeAndCache(3811, 0, 0);
	}

	public static string GetString3812()
	{
		return StringPool.CachedStrings[3812] ?? StringPool.DecodeAndCache(3812, 0, 0);
	}

	public static string GetString3813()
	{
		return StringPool.CachedStrings[3813] ?? StringPool.DecodeAndCache(3813, 0, 0);
	}

	public static string GetString3814()
	{
		return StringPool.CachedStrings[3814] ?? StringPool.DecodeAndCache(3814, 0, 0);
	}

	public static string GetString3815()
	{
		return StringPool.CachedStrings[3815] ?? StringPool.DecodeAndCache(3815, 0, 0);
	}

	public static string GetString3816()
	{
		return StringPool.CachedStrings[3816] ?? StringPool.DecodeAndCache(3816, 0, 0);
	}

	public static string GetString3817()
	{
		return StringPool.CachedStrings[3817] ?? StringPool.DecodeAndCache(3817, 0, 0);
	}

	public static string GetString3818()
	{
		return StringPool.CachedStrings[3818] ?? StringPool.DecodeAndCache(3818, 0, 0);
	}

	public static string GetString3819()
	{
		return StringPool.CachedStrings[3819] ?? StringPool.DecodeAndCache(3819, 0, 0);
	}

	public static string GetString3820()
	{
		return StringPool.CachedStrings[3820] ?? StringPool.DecodeAndCache(3820, 0, 0);
	}

	public static string GetString3821()
	{
		return StringPool.CachedStrings[3821] ?? StringPool.DecodeAndCache(3821, 0, 0);
	}

	public static string GetString3822()
	{
		return StringPool.CachedStrings[3822] ?? StringPool.DecodeAndCache(3822, 0, 0);
	}

	public static string GetString3823()
	{
		return StringPool.CachedStrings[3823] ?? StringPool.DecodeAndCache(3823, 0, 0);
	}

	public static string GetString3824()
	{
		return StringPool.CachedStrings[3824] ?? StringPool.DecodeAndCache(3824, 0, 0);
	}

	public static string GetString3825()
	{
		return StringPool.CachedStrings[3825] ?? StringPool.DecodeAndCache(3825, 0, 0);
	}

	public static string GetString3826()
	{
		return StringPool.CachedStrings[3826] ?? StringPool.DecodeAndCache(3826, 0, 0);
	}

	public static string GetString3827()
	{
		return StringPool.CachedStrings[3827] ?? StringPool.DecodeAndCache(3827, 0, 0);
	}

	public static string GetString3828()
	{
		return StringPool.CachedStrings[3828] ?? StringPool.DecodeAndCache(3828, 0, 0);
	}

	public static string GetString3829()
	{
		return StringPool.CachedStrings[3829] ?? StringPool.DecodeAndCache(3829, 0, 0);
	}

	/// <summary>
	/// From here through GetString3875, slots 3851 to 3875 each have one accessor, 25 in all.
	/// </summary>
	public static string GetString3851()
	{
		return StringPool.CachedStrings[3851] ?? StringPool.DecodeAndCache(3851, 0, 0);
	}

	public static string GetString3852()
	{
		return StringPool.CachedStrings[3852] ?? StringPool.DecodeAndCache(3852, 0, 0);
	}

	public static string GetString3853()
	{
		return StringPool.CachedStrings[3853] ?? StringPool.DecodeAndCache(3853, 0, 0);
	}

	public static string GetString3854()
	{
		return StringPool.CachedStrings[3854] ?? StringPool.DecodeAndCache(3854, 0, 0);
	}

	public static string GetString3855()
	{
		return StringPool.CachedStrings[3855] ?? StringPool.DecodeAndCache(3855, 0, 0);
	}

	public static string GetString3856()
	{
		return StringPool.CachedStrings[3856] ?? StringPool.DecodeAndCache(3856, 0, 0);
	}

	public static string GetString3857()
	{
		return StringPool.CachedStrings[3857] ?? StringPool.DecodeAndCache(3857, 0, 0);
	}

	public static string GetString3858()
	{
		return StringPool.CachedStrings[3858] ?? StringPool.DecodeAndCache(3858, 0, 0);
	}

	public static string GetString3859()
	{
		return StringPool.CachedStrings[3859] ?? StringPool.DecodeAndCache(3859, 0, 0);
	}

	public static string GetString3860()
	{
		return StringPool.CachedStrings[3860] ?? StringPool.DecodeAndCache(3860, 0, 0);
	}

	public static string GetString3861()
	{
		return StringPool.CachedStrings[3861] ?? StringPool.DecodeAndCache(3861, 0, 0);
	}

	public static string GetString3862()
	{
		return StringPool.CachedStrings[3862] ?? StringPool.DecodeAndCache(3862, 0, 0);
	}

	public static string GetString3863()
	{
		return StringPool.CachedStrings[3863] ?? StringPool.DecodeAndCache(3863, 0, 0);
	}

	public static string GetString3864()
	{
		return StringPool.CachedStrings[3864] ?? StringPool.DecodeAndCache(3864, 0, 0);
	}

	public static string GetString3865()
	{
		return StringPool.CachedStrings[3865] ?? StringPool.DecodeAndCache(3865, 0, 0);
	}

	public static string GetString3866()
	{
		return StringPool.CachedStrings[3866] ?? StringPool.DecodeAndCache(3866, 0, 0);
	}

	public static string GetString3867()
	{
		return StringPool.CachedStrings[3867] ?? StringPool.DecodeAndCache(3867, 0, 0);
	}

	public static string GetString3868()
	{
		return StringPool.CachedStrings[3868] ?? StringPool.DecodeAndCache(3868, 0, 0);
	}

	public static string GetString3869()
	{
		return StringPool.CachedStrings[3869] ?? StringPool.DecodeAndCache(3869, 0, 0);
	}

	public static string GetString3870()
	{
		return StringPool.CachedStrings[3870] ?? StringPool.DecodeAndCache(3870, 0, 0);
	}

	public static string GetString3871()
	{
		return StringPool.CachedStrings[3871] ?? StringPool.DecodeAndCache(3871, 0, 0);
	}

	public static string GetString3872()
	{
		return StringPool.CachedStrings[3872] ?? StringPool.DecodeAndCache(3872, 0, 0);
	}

	public static string GetString3873()
	{
		return StringPool.CachedStrings[3873] ?? StringPool.DecodeAndCache(3873, 0, 0);
	}

	public static string GetString3874()
	{
		return StringPool.CachedStrings[3874] ?? StringPool.DecodeAndCache(3874, 0, 0);
	}

	public static string GetString3875()
	{
		return StringPool.CachedStrings[3875] ?? StringPool.DecodeAndCache(3875, 0, 0);
	}

	public static string GetString3903()
	{
		return StringPool.CachedStrings[3903] ?? StringPool.DecodeAndCache(3903, 0, 0);
	}

	/// <summary>
	/// From here through GetString4000, slots 3983 to 4000 each have one accessor, 18 in all.
	/// </summary>
	public static string GetString3983()
	{
		return StringPool.CachedStrings[3983] ?? StringPool.DecodeAndCache(3983, 0, 0);
	}

	public static string GetString3984()
	{
		return StringPool.CachedStrings[3984] ?? StringPool.DecodeAndCache(3984, 0, 0);
	}

	public static string GetString3985()
	{
		return StringPool.CachedStrings[3985] ?? StringPool.DecodeAndCache(3985, 0, 0);
	}

	public static string GetString3986()
	{
		return StringPool.CachedStrings[3986] ?? StringPool.DecodeAndCache(3986, 0, 0);
	}

	public static string GetString3987()
	{
		return StringPool.CachedStrings[3987] ?? StringPool.DecodeAndCache(3987, 0, 0);
	}

	public static string GetString3988()
	{
		return StringPool.CachedStrings[3988] ?? StringPool.DecodeAndCache(3988, 0, 0);
	}

	public static string GetString3989()
	{
		return StringPool.CachedStrings[3989] ?? StringPool.DecodeAndCache(3989, 0, 0);
	}

	public static string GetString3990()
	{
		return StringPool.CachedStrings[3990] ?? StringPool.DecodeAndCache(3990, 0, 0);
	}

	public static string GetString3991()
	{
		return StringPool.CachedStrings[3991] ?? StringPool.DecodeAndCache(3991, 0, 0);
	}

	public static string GetString3992()
	{
		return StringPool.CachedStrings[3992] ?? StringPool.DecodeAndCache(3992, 0, 0);
	}

	public static string GetString3993()
	{
		return StringPool.CachedStrings[3993] ?? StringPool.DecodeAndCache(3993, 0, 0);
	}

	public static string GetString3994()
	{
		return StringPool.CachedStrings[3994] ?? StringPool.DecodeAndCache(3994, 0, 0);
	}

	public static string GetString3995()
	{
		return StringPool.CachedStrings[3995] ?? StringPool.DecodeAndCache(3995, 0, 0);
	}

	public static string GetString3996()
	{
		return StringPool.CachedStrings[3996] ?? StringPool.DecodeAndCache(3996, 0, 0);
	}

	public static string GetString3997()
	{
		return StringPool.CachedStrings[3997] ?? StringPool.DecodeAndCache(3997, 0, 0);
	}

	public static string GetString3998()
	{
		return StringPool.CachedStrings[3998] ?? StringPool.DecodeAndCache(3998, 0, 0);
	}

	public static string GetString3999()
	{
		return StringPool.CachedStrings[3999] ?? StringPool.DecodeAndCache(3999, 0, 0);
	}

	public static string GetString4000()
	{
		return StringPool.CachedStrings[4000] ?? StringPool.DecodeAndCache(4000, 0, 0);
	}

	public static string GetString4262()
	{
		return StringPool.CachedStrings[4262] ?? StringPool.DecodeAndCache(4262, 0, 0);
	}

	public static string GetString4351()
	{
		return StringPool.CachedStrings[4351] ?? StringPool.DecodeAndCache(4351, 0, 0);
	}

	public static string GetString4357()
	{
		return StringPool.CachedStrings[4357] ?? StringPool.DecodeAndCache(4357, 0, 0);
	}

	public static string GetString4358()
	{
		return StringPool.CachedStrings[4358] ?? StringPool.DecodeAndCache(4358, 0, 0);
	}

	public static string GetString4376()
	{
		return StringPool.CachedStrings[4376] ?? StringPool.DecodeAndCache(4376, 0, 0);
	}

	public static string GetString4377()
	{
		return StringPool.CachedStrings[4377] ?? StringPool.DecodeAndCache(4377, 0, 0);
	}

	public static string GetString4378()
	{
		return StringPool.CachedStrings[4378] ?? StringPool.DecodeAndCache(4378, 0, 0);
	}

	public static string GetString4379()
	{
		return StringPool.CachedStrings[4379] ?? StringPool.DecodeAndCache(4379, 0, 0);
	}

	public static string GetString4380()
	{
		return StringPool.CachedStrings[4380] ?? StringPool.DecodeAndCache(4380, 0, 0);
	}

	public static string GetString4451()
	{
		return StringPool.CachedStrings[4451] ?? StringPool.DecodeAndCache(4451, 0, 0);
	}

	public static string GetString4468()
	{
		return StringPool.CachedStrings[4468] ?? StringPool.DecodeAndCache(4468, 0, 0);
	}

	public static string GetString4476()
	{
		return StringPool.CachedStrings[4476] ?? StringPool.DecodeAndCache(4476, 0, 0);
	}

	public static string GetString4477()
	{
		return StringPool.CachedStrings[4477] ?? StringPool.DecodeAndCache(4477, 0, 0);
	}

	public static string GetString4478()
	{
		return StringPool.CachedStrings[4478] ?? StringPool.DecodeAndCache(4478, 0, 0);
	}

	public static string GetString4482()
	{
		return StringPool.CachedStrings[4482] ?? StringPool.DecodeAndCache(4482, 0, 0);
	}

	public static string GetString4489()
	{
		return StringPool.CachedStrings[4489] ?? StringPool.DecodeAndCache(4489, 0, 0);
	}

	public static string GetString4491()
	{
		return StringPool.CachedStrings[4491] ?? StringPool.DecodeAndCache(4491, 0, 0);
	}

	public static string GetString4492()
	{
		return StringPool.CachedStrings[4492] ?? StringPool.DecodeAndCache(4492, 0, 0);
	}

	public static string GetString4493()
	{
		return StringPool.CachedStrings[4493] ?? StringPool.DecodeAndCache(4493, 0, 0);
	}

	public static string GetString4494()
	{
		return StringPool.CachedStrings[4494] ?? StringPool.DecodeAndCache(4494, 0, 0);
	}

	public static string GetString4495()
	{
		return StringPool.CachedStrings[4495] ?? StringPool.DecodeAndCache(4495, 0, 0);
	}

	public static string GetString4497()
	{
		return StringPool.CachedStrings[4497] ?? StringPool.DecodeAndCache(4497, 0, 0);
	}

	public static string GetString4498()
	{
		return StringPool.CachedStrings[4498] ?? StringPool.DecodeAndCache(4498, 0, 0);
	}

	public static string GetString4499()
	{
		return StringPool.CachedStrings[4499] ?? StringPool.DecodeAndCache(4499, 0, 0);
	}

	public static string GetString4500()
	{
		return StringPool.CachedStrings[4500] ?? StringPool.DecodeAndCache(4500, 0, 0);
	}

	public static string GetString4501()
	{
		return StringPool.CachedStrings[4501] ?? StringPool.DecodeAndCache(4501, 0, 0);
	}

	public static string GetString4502()
	{
		return StringPool.CachedStrings[4502] ?? StringPool.DecodeAndCache(4502, 0, 0);
	}

	public static string GetString4503()
	{
		return StringPool.CachedStrings[4503] ?? StringPool.DecodeAndCache(4503, 0, 0);
	}

	public static string GetString4504()
	{
		return StringPool.CachedStrings[4504] ?? StringPool.DecodeAndCache(4504, 0, 0);
	}

	public static string GetString4505()
	{
		return StringPool.CachedStrings[4505] ?? StringPool.DecodeAndCache(4505, 0, 0);
	}

	public static string GetString4506()
	{
		return StringPool.CachedStrings[4506] ?? StringPool.DecodeAndCache(4506, 0, 0);
	}

	public static string GetString4507()
	{
		return StringPool.CachedStrings[4507] ?? StringPool.DecodeAndCache(4507, 0, 0);
	}

	public static string GetString4508()
	{
		return StringPool.CachedStrings[4508] ?? StringPool.DecodeAndCache(4508, 0, 0);
	}

	public static string GetString4509()
	{
		return StringPool.CachedStrings[4509] ?? StringPool.DecodeAndCache(4509, 0, 0);
	}

	/// <summary>
	/// Descriptive names start here at slot 4639. From this accessor to the one reading slot 5624,
	/// 986 methods take consecutive slots in declaration order, so a name no longer contains its
	/// slot number.
	/// </summary>
	public static string ActorImageLoadFailed()
	{
		return StringPool.CachedStrings[4639] ?? StringPool.DecodeAndCache(4639, 0, 0);
	}

	public static string Ali_PAN_CLIENT_ID()
	{
		return StringPool.CachedStrings[4640] ?? StringPool.DecodeAndCache(4640, 0, 0);
	}

	public static string Ali_PAN_CLIENT_SECRET()
	{
		return StringPool.CachedStrings[4641] ?? StringPool.DecodeAndCache(4641, 0, 0);
	}

	public static string Ali_PAN_OAUTH_TOKEN_REFRESH_URL()
	{
		return StringPool.CachedStrings[4642] ?? StringPool.DecodeAndCache(4642, 0, 0);
	}

	public static string Alist资源授权()
	{
		return StringPool.CachedStrings[4643] ?? StringPool.DecodeAndCache(4643, 0, 0);
	}

	public static string AuthorizationPrefix()
	{
		return StringPool.CachedStrings[4644] ?? StringPool.DecodeAndCache(4644, 0, 0);
	}

	public static string Avatar()
	{
		return StringPool.CachedStrings[4645] ?? StringPool.DecodeAndCache(4645, 0, 0);
	}

	public static string BaiduFileListUrl()
	{
		return StringPool.CachedStrings[4646] ?? StringPool.DecodeAndCache(4646, 0, 0);
	}

	public static string Baidu_AuthType()
	{
		return StringPool.CachedStrings[4647] ?? StringPool.DecodeAndCache(4647, 0, 0);
	}

	public static string Baidu_PAN_CLIENT_ID()
	{
		return StringPool.CachedStrings[4648] ?? StringPool.DecodeAndCache(4648, 0, 0);
	}

	public static string Baidu_PAN_CLIENT_SECRET()
	{
		return StringPool.CachedStrings[4649] ?? StringPool.DecodeAndCache(4649, 0, 0);
	}

	public static string Baidu_PAN_OAUTH_TOKEN_URL()
	{
		return StringPool.CachedStrings[4650] ?? StringPool.DecodeAndCache(4650, 0, 0);
	}

	public static string CLIENT_ID()
	{
		return StringPool.CachedStrings[4651] ?? StringPool.DecodeAndCache(4651, 0, 0);
	}

	public static string CLIENT_SECRET()
	{
		return StringPool.CachedStrings[4652] ?? StringPool.DecodeAndCache(4652, 0, 0);
	}

	public static string CacheKeySeparator()
	{
		return StringPool.CachedStrings[4653] ?? StringPool.DecodeAndCache(4653, 0, 0);
	}

	public static string CachePathLabel()
	{
		return StringPool.CachedStrings[4654] ?? StringPool.DecodeAndCache(4654, 0, 0);
	}

	public static string ClientFieldSeparator()
	{
		return StringPool.CachedStrings[4655] ?? StringPool.DecodeAndCache(4655, 0, 0);
	}

	public static string ClientHeaderName()
	{
		return StringPool.CachedStrings[4656] ?? StringPool.DecodeAndCache(4656, 0, 0);
	}

	public static string CommonQueryKey()
	{
		return StringPool.CachedStrings[4657] ?? StringPool.DecodeAndCache(4657, 0, 0);
	}

	public static string Common_AuthType()
	{
		return StringPool.CachedStrings[4658] ?? StringPool.DecodeAndCache(4658, 0, 0);
	}

	public static string Common_AuthType资源_Token()
	{
		return StringPool.CachedStrings[4659] ?? StringPool.DecodeAndCache(4659, 0, 0);
	}

	public static string Common_Bearer()
	{
		return StringPool.CachedStrings[4660] ?? StringPool.DecodeAndCache(4660, 0, 0);
	}

	public static string Common_MediaTypeHeaderValueJson()
	{
		return StringPool.CachedStrings[4661] ?? StringPool.DecodeAndCache(4661, 0, 0);
	}

	public static string Common_QuerySeparator()
	{
		return StringPool.CachedStrings[4662] ?? StringPool.DecodeAndCache(4662, 0, 0);
	}

	public static string Common_RefreshToken()
	{
		return StringPool.CachedStrings[4663] ?? StringPool.DecodeAndCache(4663, 0, 0);
	}

	public static string Common_RefreshTokenExpiresInSec()
	{
		return StringPool.CachedStrings[4664] ?? StringPool.DecodeAndCache(4664, 0, 0);
	}

	public static string Common_RefreshTokenIsNullOrEmpty()
	{
		return StringPool.CachedStrings[4665] ?? StringPool.DecodeAndCache(4665, 0, 0);
	}

	public static string Common_Token()
	{
		return StringPool.CachedStrings[4666] ?? StringPool.DecodeAndCache(4666, 0, 0);
	}

	public static string Common_TokenIsNullOrEmpty()
	{
		return StringPool.CachedStrings[4667] ?? StringPool.DecodeAndCache(4667, 0, 0);
	}

	public static string ContentDescriptionSeparator()
	{
		return StringPool.CachedStrings[4668] ?? StringPool.DecodeAndCache(4668, 0, 0);
	}

	public static string CreationTime()
	{
		return StringPool.CachedStrings[4669] ?? StringPool.DecodeAndCache(4669, 0, 0);
	}

	public static string CredentialsLabel()
	{
		return StringPool.CachedStrings[4670] ?? StringPool.DecodeAndCache(4670, 0, 0);
	}

	public static string CredentialsMissingSuffix()
	{
		return StringPool.CachedStrings[4671] ?? StringPool.DecodeAndCache(4671, 0, 0);
	}

	public static string DefaultOriginCountry()
	{
		return StringPool.CachedStrings[4672] ?? StringPool.DecodeAndCache(4672, 0, 0);
	}

	public static string DeserializeFailedMessage()
	{
		return StringPool.CachedStrings[4673] ?? StringPool.DecodeAndCache(4673, 0, 0);
	}

	public static string DetailImagesValue()
	{
		return StringPool.CachedStrings[4674] ?? StringPool.DecodeAndCache(4674, 0, 0);
	}

	public static string DetailLogTag()
	{
		return StringPool.CachedStrings[4675] ?? StringPool.DecodeAndCache(4675, 0, 0);
	}

	public static string DetailParseFailedMessage()
	{
		return StringPool.CachedStrings[4676] ?? StringPool.DecodeAndCache(4676, 0, 0);
	}

	public static string DetailRequestFailedMessage()
	{
		return StringPool.CachedStrings[4677] ?? StringPool.DecodeAndCache(4677, 0, 0);
	}

	public static string DownloadFailedSuffix()
	{
		return StringPool.CachedStrings[4678] ?? StringPool.DecodeAndCache(4678, 0, 0);
	}

	public static string DriveAuthorize()
	{
		return StringPool.CachedStrings[4679] ?? StringPool.DecodeAndCache(4679, 0, 0);
	}

	public static string DriveFnos()
	{
		return StringPool.CachedStrings[4680] ?? StringPool.DecodeAndCache(4680, 0, 0);
	}

	public static string DriveJellyFin()
	{
		return StringPool.CachedStrings[4681] ?? StringPool.DecodeAndCache(4681, 0, 0);
	}

	public static string DriveZspace()
	{
		return StringPool.CachedStrings[4682] ?? StringPool.DecodeAndCache(4682, 0, 0);
	}

	public static string EpisodeSelectionMissing()
	{
		return StringPool.CachedStrings[4683] ?? StringPool.DecodeAndCache(4683, 0, 0);
	}

	public static string ErrorMessageLabel()
	{
		return StringPool.CachedStrings[4684] ?? StringPool.DecodeAndCache(4684, 0, 0);
	}

	public static string ErrorSeparator()
	{
		return StringPool.CachedStrings[4685] ?? StringPool.DecodeAndCache(4685, 0, 0);
	}

	public static string ExpiresTime()
	{
		return StringPool.CachedStrings[4686] ?? StringPool.DecodeAndCache(4686, 0, 0);
	}

	/// <summary>
	/// FF reads slot 4687 and Ff reads slot 4688; C# names are case-sensitive, so the two are
	/// distinct members with distinct slots.
	/// </summary>
	public static string FF()
	{
		return StringPool.CachedStrings[4687] ?? StringPool.DecodeAndCache(4687, 0, 0);
	}

	public static string Ff()
	{
		return StringPool.CachedStrings[4688] ?? StringPool.DecodeAndCache(4688, 0, 0);
	}

	public static string FieldsQueryKey()
	{
		return StringPool.CachedStrings[4689] ?? StringPool.DecodeAndCache(4689, 0, 0);
	}

	public static string FileListFlagValue()
	{
		return StringPool.CachedStrings[4690] ?? StringPool.DecodeAndCache(4690, 0, 0);
	}

	public static string FileListParam1()
	{
		return StringPool.CachedStrings[4691] ?? StringPool.DecodeAndCache(4691, 0, 0);
	}

	public static string FileListParam2()
	{
		return StringPool.CachedStrings[4692] ?? StringPool.DecodeAndCache(4692, 0, 0);
	}

	public static string FileListParam3()
	{
		return StringPool.CachedStrings[4693] ?? StringPool.DecodeAndCache(4693, 0, 0);
	}

	public static string FileListParam4()
	{
		return StringPool.CachedStrings[4694] ?? StringPool.DecodeAndCache(4694, 0, 0);
	}

	public static string FileListParam5()
	{
		return StringPool.CachedStrings[4695] ?? StringPool.DecodeAndCache(4695, 0, 0);
	}

	public static string FileListParam6()
	{
		return StringPool.CachedStrings[4696] ?? StringPool.DecodeAndCache(4696, 0, 0);
	}

	public static string FileListParam7()
	{
		return StringPool.CachedStrings[4697] ?? StringPool.DecodeAndCache(4697, 0, 0);
	}

	public static string FileListParam8()
	{
		return StringPool.CachedStrings[4698] ?? StringPool.DecodeAndCache(4698, 0, 0);
	}

	public static string FileListValue1()
	{
		return StringPool.CachedStrings[4699] ?? StringPool.DecodeAndCache(4699, 0, 0);
	}

	public static string FileListValue4()
	{
		return StringPool.CachedStrings[4700] ?? StringPool.DecodeAndCache(4700, 0, 0);
	}

	public static string FileListValue5()
	{
		return StringPool.CachedStrings[4701] ?? StringPool.DecodeAndCache(4701, 0, 0);
	}

	public static string FilePathSeparator()
	{
		return StringPool.CachedStrings[4702] ?? StringPool.DecodeAndCache(4702, 0, 0);
	}

	public static string GRANT_TYPE()
	{
		return StringPool.CachedStrings[4703] ?? StringPool.DecodeAndCache(4703, 0, 0);
	}

	/// <summary>
	/// GX reads slot 4704 and Gx, further down, reads slot 4785; case alone tells these two members
	/// apart.
	/// </summary>
	public static string GX()
	{
		return StringPool.CachedStrings[4704] ?? StringPool.DecodeAndCache(4704, 0, 0);
	}

	public static string GY()
	{
		return StringPool.CachedStrings[4705] ?? StringPool.DecodeAndCache(4705, 0, 0);
	}

	public static string GZ()
	{
		return StringPool.CachedStrings[4706] ?? StringPool.DecodeAndCache(4706, 0, 0);
	}

	public static string GetAnimeAlbumId()
	{
		return StringPool.CachedStrings[4707] ?? StringPool.DecodeAndCache(4707, 0, 0);
	}

	public static string GetBindingIndexError()
	{
		return StringPool.CachedStrings[4708] ?? StringPool.DecodeAndCache(4708, 0, 0);
	}

	public static string GetBoolToOpacityKey()
	{
		return StringPool.CachedStrings[4709] ?? StringPool.DecodeAndCache(4709, 0, 0);
	}

	public static string GetBoolToVisibilityKey()
	{
		return StringPool.CachedStrings[4710] ?? StringPool.DecodeAndCache(4710, 0, 0);
	}

	public static string GetBoolVisibilityConverterKey()
	{
		return StringPool.CachedStrings[4711] ?? StringPool.DecodeAndCache(4711, 0, 0);
	}

	public static string GetCoverImageName()
	{
		return StringPool.CachedStrings[4712] ?? StringPool.DecodeAndCache(4712, 0, 0);
	}

	public static string GetDateFormat()
	{
		return StringPool.CachedStrings[4713] ?? StringPool.DecodeAndCache(4713, 0, 0);
	}

	public static string GetDefaultPosition()
	{
		return StringPool.CachedStrings[4714] ?? StringPool.DecodeAndCache(4714, 0, 0);
	}

	public static string GetDetailNullLogPrefix()
	{
		return StringPool.CachedStrings[4715] ?? StringPool.DecodeAndCache(4715, 0, 0);
	}

	public static string GetDisconnectErrorMessage()
	{
		return StringPool.CachedStrings[4716] ?? StringPool.DecodeAndCache(4716, 0, 0);
	}

	public static string GetDocumentaryAlbumId()
	{
		return StringPool.CachedStrings[4717] ?? StringPool.DecodeAndCache(4717, 0, 0);
	}

	public static string GetDurationFormat()
	{
		return StringPool.CachedStrings[4718] ?? StringPool.DecodeAndCache(4718, 0, 0);
	}

	public static string GetEmbyScoreKey()
	{
		return StringPool.CachedStrings[4719] ?? StringPool.DecodeAndCache(4719, 0, 0);
	}

	public static string GetEmbySubtitleKey()
	{
		return StringPool.CachedStrings[4720] ?? StringPool.DecodeAndCache(4720, 0, 0);
	}

	public static string GetEmptySeasonLogPrefix()
	{
		return StringPool.CachedStrings[4721] ?? StringPool.DecodeAndCache(4721, 0, 0);
	}

	public static string GetEpisodeListCountLogPart()
	{
		return StringPool.CachedStrings[4722] ?? StringPool.DecodeAndCache(4722, 0, 0);
	}

	public static string GetEpisodeListEmptyLog()
	{
		return StringPool.CachedStrings[4723] ?? StringPool.DecodeAndCache(4723, 0, 0);
	}

	public static string GetEpisodeNameSeparator()
	{
		return StringPool.CachedStrings[4724] ?? StringPool.DecodeAndCache(4724, 0, 0);
	}

	public static string GetEpisodeSuffix()
	{
		return StringPool.CachedStrings[4725] ?? StringPool.DecodeAndCache(4725, 0, 0);
	}

	public static string GetEpisodeTotalPrefix()
	{
		return StringPool.CachedStrings[4726] ?? StringPool.DecodeAndCache(4726, 0, 0);
	}

	public static string GetEpisodeTotalSeparator()
	{
		return StringPool.CachedStrings[4727] ?? StringPool.DecodeAndCache(4727, 0, 0);
	}

	public static string GetEpisodeTotalSuffix()
	{
		return StringPool.CachedStrings[4728] ?? StringPool.DecodeAndCache(4728, 0, 0);
	}

	public static string GetErrorPrefix()
	{
		return StringPool.CachedStrings[4729] ?? StringPool.DecodeAndCache(4729, 0, 0);
	}

	public static string GetFallbackVisibility()
	{
		return StringPool.CachedStrings[4730] ?? StringPool.DecodeAndCache(4730, 0, 0);
	}

	public static string GetFavoriteKey()
	{
		return StringPool.CachedStrings[4731] ?? StringPool.DecodeAndCache(4731, 0, 0);
	}

	public static string GetFileSourceName()
	{
		return StringPool.CachedStrings[4732] ?? StringPool.DecodeAndCache(4732, 0, 0);
	}

	public static string GetFilmAlbumId()
	{
		return StringPool.CachedStrings[4733] ?? StringPool.DecodeAndCache(4733, 0, 0);
	}

	public static string GetFnosClickMethodName()
	{
		return StringPool.CachedStrings[4734] ?? StringPool.DecodeAndCache(4734, 0, 0);
	}

	public static string GetFnosInvalidItemMessage()
	{
		return StringPool.CachedStrings[4735] ?? StringPool.DecodeAndCache(4735, 0, 0);
	}

	public static string GetHeightConverterKey()
	{
		return StringPool.CachedStrings[4736] ?? StringPool.DecodeAndCache(4736, 0, 0);
	}

	public static string GetHeightConverterParameter()
	{
		return StringPool.CachedStrings[4737] ?? StringPool.DecodeAndCache(4737, 0, 0);
	}

	public static string GetHighlightKeywordsKey()
	{
		return StringPool.CachedStrings[4738] ?? StringPool.DecodeAndCache(4738, 0, 0);
	}

	public static string GetImageNameKey()
	{
		return StringPool.CachedStrings[4739] ?? StringPool.DecodeAndCache(4739, 0, 0);
	}

	public static string GetInvalidIndexMessage()
	{
		return StringPool.CachedStrings[4740] ?? StringPool.DecodeAndCache(4740, 0, 0);
	}

	public static string GetInvalidSeasonToastKey()
	{
		return StringPool.CachedStrings[4741] ?? StringPool.DecodeAndCache(4741, 0, 0);
	}

	public static string GetItemIdLogPart()
	{
		return StringPool.CachedStrings[4742] ?? StringPool.DecodeAndCache(4742, 0, 0);
	}

	public static string GetJellyfinClickMethodName()
	{
		return StringPool.CachedStrings[4743] ?? StringPool.DecodeAndCache(4743, 0, 0);
	}

	public static string GetJellyfinInvalidItemMessage()
	{
		return StringPool.CachedStrings[4744] ?? StringPool.DecodeAndCache(4744, 0, 0);
	}

	public static string GetListToVisibilityKey()
	{
		return StringPool.CachedStrings[4745] ?? StringPool.DecodeAndCache(4745, 0, 0);
	}

	public static string GetListVisibilityConverterKey()
	{
		return StringPool.CachedStrings[4746] ?? StringPool.DecodeAndCache(4746, 0, 0);
	}

	public static string GetLocalLibraryKey()
	{
		return StringPool.CachedStrings[4747] ?? StringPool.DecodeAndCache(4747, 0, 0);
	}

	public static string GetLogTag()
	{
		return StringPool.CachedStrings[4748] ?? StringPool.DecodeAndCache(4748, 0, 0);
	}

	public static string GetMediaImagesKey()
	{
		return StringPool.CachedStrings[4749] ?? StringPool.DecodeAndCache(4749, 0, 0);
	}

	public static string GetMediaLoadingKey()
	{
		return StringPool.CachedStrings[4750] ?? StringPool.DecodeAndCache(4750, 0, 0);
	}

	public static string GetMemberName()
	{
		return StringPool.CachedStrings[4751] ?? StringPool.DecodeAndCache(4751, 0, 0);
	}

	public static string GetMusicAlbumId()
	{
		return StringPool.CachedStrings[4752] ?? StringPool.DecodeAndCache(4752, 0, 0);
	}

	public static string GetNegativeIndexLogPrefix()
	{
		return StringPool.CachedStrings[4753] ?? StringPool.DecodeAndCache(4753, 0, 0);
	}

	public static string GetNegativeIndexLogSuffix()
	{
		return StringPool.CachedStrings[4754] ?? StringPool.DecodeAndCache(4754, 0, 0);
	}

	public static string GetNotStartedText()
	{
		return StringPool.CachedStrings[4755] ?? StringPool.DecodeAndCache(4755, 0, 0);
	}

	public static string GetNullSeasonLogPart()
	{
		return StringPool.CachedStrings[4756] ?? StringPool.DecodeAndCache(4756, 0, 0);
	}

	public static string GetNullSeasonLogPrefix()
	{
		return StringPool.CachedStrings[4757] ?? StringPool.DecodeAndCache(4757, 0, 0);
	}

	public static string GetOpacityConverterKey()
	{
		return StringPool.CachedStrings[4758] ?? StringPool.DecodeAndCache(4758, 0, 0);
	}

	public static string GetOriginCountryKey()
	{
		return StringPool.CachedStrings[4759] ?? StringPool.DecodeAndCache(4759, 0, 0);
	}

	public static string GetOthersImagesKey()
	{
		return StringPool.CachedStrings[4760] ?? StringPool.DecodeAndCache(4760, 0, 0);
	}

	public static string GetOthersLoadingKey()
	{
		return StringPool.CachedStrings[4761] ?? StringPool.DecodeAndCache(4761, 0, 0);
	}

	public static string GetPositionPrefix()
	{
		return StringPool.CachedStrings[4762] ?? StringPool.DecodeAndCache(4762, 0, 0);
	}

	public static string GetPositionSeparator()
	{
		return StringPool.CachedStrings[4763] ?? StringPool.DecodeAndCache(4763, 0, 0);
	}

	public static string GetProgressFormat()
	{
		return StringPool.CachedStrings[4764] ?? StringPool.DecodeAndCache(4764, 0, 0);
	}

	public static string GetRequestDescription()
	{
		return StringPool.CachedStrings[4765] ?? StringPool.DecodeAndCache(4765, 0, 0);
	}

	public static string GetSeasonIndexLogPrefix()
	{
		return StringPool.CachedStrings[4766] ?? StringPool.DecodeAndCache(4766, 0, 0);
	}

	public static string GetSeasonItemCountLogPart()
	{
		return StringPool.CachedStrings[4767] ?? StringPool.DecodeAndCache(4767, 0, 0);
	}

	public static string GetSeasonItemsEmptyLog()
	{
		return StringPool.CachedStrings[4768] ?? StringPool.DecodeAndCache(4768, 0, 0);
	}

	public static string GetSeasonSuffix()
	{
		return StringPool.CachedStrings[4769] ?? StringPool.DecodeAndCache(4769, 0, 0);
	}

	public static string GetSourceFile()
	{
		return StringPool.CachedStrings[4770] ?? StringPool.DecodeAndCache(4770, 0, 0);
	}

	public static string GetSourceIconName()
	{
		return StringPool.CachedStrings[4771] ?? StringPool.DecodeAndCache(4771, 0, 0);
	}

	public static string GetStringToVisibilityKey()
	{
		return StringPool.CachedStrings[4772] ?? StringPool.DecodeAndCache(4772, 0, 0);
	}

	public static string GetTVSeriesAlbumId()
	{
		return StringPool.CachedStrings[4773] ?? StringPool.DecodeAndCache(4773, 0, 0);
	}

	public static string GetTVShowAlbumId()
	{
		return StringPool.CachedStrings[4774] ?? StringPool.DecodeAndCache(4774, 0, 0);
	}

	public static string GetTextVisibilityConverterKey()
	{
		return StringPool.CachedStrings[4775] ?? StringPool.DecodeAndCache(4775, 0, 0);
	}

	public static string GetTypeLogoKey()
	{
		return StringPool.CachedStrings[4776] ?? StringPool.DecodeAndCache(4776, 0, 0);
	}

	public static string GetUniqueIdSeparator()
	{
		return StringPool.CachedStrings[4777] ?? StringPool.DecodeAndCache(4777, 0, 0);
	}

	public static string GetVisibilityConverterKey()
	{
		return StringPool.CachedStrings[4778] ?? StringPool.DecodeAndCache(4778, 0, 0);
	}

	public static string GetWidthRatioConverterKey()
	{
		return StringPool.CachedStrings[4779] ?? StringPool.DecodeAndCache(4779, 0, 0);
	}

	public static string GetWidthRatioParameter()
	{
		return StringPool.CachedStrings[4780] ?? StringPool.DecodeAndCache(4780, 0, 0);
	}

	public static string GetZspaceClickMethodName()
	{
		return StringPool.CachedStrings[4781] ?? StringPool.DecodeAndCache(4781, 0, 0);
	}

	public static string GetZspaceInvalidItemMessage()
	{
		return StringPool.CachedStrings[4782] ?? StringPool.DecodeAndCache(4782, 0, 0);
	}

	public static string Gu()
	{
		return StringPool.CachedStrings[4783] ?? StringPool.DecodeAndCache(4783, 0, 0);
	}

	public static string Gw()
	{
		return StringPool.CachedStrings[4784] ?? StringPool.DecodeAndCache(4784, 0, 0);
	}

	public static string Gx()
	{
		return StringPool.CachedStrings[4785] ?? StringPool.DecodeAndCache(4785, 0, 0);
	}

	public static string Gz()
	{
		return StringPool.CachedStrings[4786] ?? StringPool.DecodeAndCache(4786, 0, 0);
	}

	public static string HC()
	{
		return StringPool.CachedStrings[4787] ?? StringPool.DecodeAndCache(4787, 0, 0);
	}

	public static string HI()
	{
		return StringPool.CachedStrings[4788] ?? StringPool.DecodeAndCache(4788, 0, 0);
	}

	public static string HK()
	{
		return StringPool.CachedStrings[4789] ?? StringPool.DecodeAndCache(4789, 0, 0);
	}

	/// <summary>
	/// This identifier mixes Latin and CJK letters, which C# allows; it reads slot 4790.
	/// </summary>
	public static string HTTP状态码()
	{
		return StringPool.CachedStrings[4790] ?? StringPool.DecodeAndCache(4790, 0, 0);
	}

	public static string HU()
	{
		return StringPool.CachedStrings[4791] ?? StringPool.DecodeAndCache(4791, 0, 0);
	}

	public static string Hb()
	{
		return StringPool.CachedStrings[4792] ?? StringPool.DecodeAndCache(4792, 0, 0);
	}

	public static string Hd()
	{
		return StringPool.CachedStrings[4793] ?? StringPool.DecodeAndCache(4793, 0, 0);
	}

	public static string HideFromResumePathSuffix()
	{
		return StringPool.CachedStrings[4794] ?? StringPool.DecodeAndCache(4794, 0, 0);
	}

	public static string HideMethodName()
	{
		return StringPool.CachedStrings[4795] ?? StringPool.DecodeAndCache(4795, 0, 0);
	}

	public static string HideQueryKey()
	{
		return StringPool.CachedStrings[4796] ?? StringPool.DecodeAndCache(4796, 0, 0);
	}

	public static string HideRequestFailedMessage()
	{
		return StringPool.CachedStrings[4797] ?? StringPool.DecodeAndCache(4797, 0, 0);
	}

	public static string Hr()
	{
		return StringPool.CachedStrings[4798] ?? StringPool.DecodeAndCache(4798, 0, 0);
	}

	public static string ImagesDisabledValue()
	{
		return StringPool.CachedStrings[4799] ?? StringPool.DecodeAndCache(4799, 0, 0);
	}

	public static string ImagesEnabledValue()
	{
		return StringPool.CachedStrings[4800] ?? StringPool.DecodeAndCache(4800, 0, 0);
	}

	public static string ImagesQueryKey()
	{
		return StringPool.CachedStrings[4801] ?? StringPool.DecodeAndCache(4801, 0, 0);
	}

	public static string ItemLabel()
	{
		return StringPool.CachedStrings[4802] ?? StringPool.DecodeAndCache(4802, 0, 0);
	}

	public static string ItemTypesQueryKey()
	{
		return StringPool.CachedStrings[4803] ?? StringPool.DecodeAndCache(4803, 0, 0);
	}

	public static string ItemsImagesValue()
	{
		return StringPool.CachedStrings[4804] ?? StringPool.DecodeAndCache(4804, 0, 0);
	}

	public static string ItemsItemTypesValue()
	{
		return StringPool.CachedStrings[4805] ?? StringPool.DecodeAndCache(4805, 0, 0);
	}

	public static string ItemsLogTag()
	{
		return StringPool.CachedStrings[4806] ?? StringPool.DecodeAndCache(4806, 0, 0);
	}

	public static string ItemsParseFailedMessage()
	{
		return StringPool.CachedStrings[4807] ?? StringPool.DecodeAndCache(4807, 0, 0);
	}

	public static string ItemsPathSegment()
	{
		return StringPool.CachedStrings[4808] ?? StringPool.DecodeAndCache(4808, 0, 0);
	}

	public static string ItemsQueryPath()
	{
		return StringPool.CachedStrings[4809] ?? StringPool.DecodeAndCache(4809, 0, 0);
	}

	public static string ItemsRequestFailedMessage()
	{
		return StringPool.CachedStrings[4810] ?? StringPool.DecodeAndCache(4810, 0, 0);
	}

	public static string JSON反序列化失败()
	{
		return StringPool.CachedStrings[4811] ?? StringPool.DecodeAndCache(4811, 0, 0);
	}

	public static string JsonMediaType()
	{
		return StringPool.CachedStrings[4812] ?? StringPool.DecodeAndCache(4812, 0, 0);
	}

	public static string LibraryDefaultQueryKey()
	{
		return StringPool.CachedStrings[4813] ?? StringPool.DecodeAndCache(4813, 0, 0);
	}

	public static string LibraryDefaultQueryValue()
	{
		return StringPool.CachedStrings[4814] ?? StringPool.DecodeAndCache(4814, 0, 0);
	}

	public static string LibraryItemsQueryPath()
	{
		return StringPool.CachedStrings[4815] ?? StringPool.DecodeAndCache(4815, 0, 0);
	}

	public static string LibraryLogTag()
	{
		return StringPool.CachedStrings[4816] ?? StringPool.DecodeAndCache(4816, 0, 0);
	}

	public static string LibraryParseFailedMessage()
	{
		return StringPool.CachedStrings[4817] ?? StringPool.DecodeAndCache(4817, 0, 0);
	}

	public static string LibraryRequestFailedMessage()
	{
		return StringPool.CachedStrings[4818] ?? StringPool.DecodeAndCache(4818, 0, 0);
	}

	public static string LibrarySecondaryQueryKey()
	{
		return StringPool.CachedStrings[4819] ?? StringPool.DecodeAndCache(4819, 0, 0);
	}

	public static string LimitQueryKey()
	{
		return StringPool.CachedStrings[4820] ?? StringPool.DecodeAndCache(4820, 0, 0);
	}

	public static string LogSource()
	{
		return StringPool.CachedStrings[4821] ?? StringPool.DecodeAndCache(4821, 0, 0);
	}

	public static string M139资源_Error()
	{
		return StringPool.CachedStrings[4822] ?? StringPool.DecodeAndCache(4822, 0, 0);
	}

	public static string M139资源_UserId()
	{
		return StringPool.CachedStrings[4823] ?? StringPool.DecodeAndCache(4823, 0, 0);
	}

	public static string M_UNKNOWN_TEXT()
	{
		return StringPool.CachedStrings[4824] ?? StringPool.DecodeAndCache(4824, 0, 0);
	}

	public static string MatchCountSeparator()
	{
		return StringPool.CachedStrings[4825] ?? StringPool.DecodeAndCache(4825, 0, 0);
	}

	public static string MatchMessageSeparator()
	{
		return StringPool.CachedStrings[4826] ?? StringPool.DecodeAndCache(4826, 0, 0);
	}

	public static string MatchSuffix()
	{
		return StringPool.CachedStrings[4827] ?? StringPool.DecodeAndCache(4827, 0, 0);
	}

	public static string MovieItemType()
	{
		return StringPool.CachedStrings[4828] ?? StringPool.DecodeAndCache(4828, 0, 0);
	}

	public static string MoviesCollectionType()
	{
		return StringPool.CachedStrings[4829] ?? StringPool.DecodeAndCache(4829, 0, 0);
	}

	public static string NA()
	{
		return StringPool.CachedStrings[4830] ?? StringPool.DecodeAndCache(4830, 0, 0);
	}

	public static string NB()
	{
		return StringPool.CachedStrings[4831] ?? StringPool.DecodeAndCache(4831, 0, 0);
	}

	public static string NC()
	{
		return StringPool.CachedStrings[4832] ?? StringPool.DecodeAndCache(4832, 0, 0);
	}

	public static string ND()
	{
		return StringPool.CachedStrings[4833] ?? StringPool.DecodeAndCache(4833, 0, 0);
	}

	public static string NM()
	{
		return StringPool.CachedStrings[4834] ?? StringPool.DecodeAndCache(4834, 0, 0);
	}

	public static string NS()
	{
		return StringPool.CachedStrings[4835] ?? StringPool.DecodeAndCache(4835, 0, 0);
	}

	public static string Na()
	{
		return StringPool.CachedStrings[4836] ?? StringPool.DecodeAndCache(4836, 0, 0);
	}

	public static string Nb()
	{
		return StringPool.CachedStrings[4837] ?? StringPool.DecodeAndCache(4837, 0, 0);
	}

	public static string Nc()
	{
		return StringPool.CachedStrings[4838] ?? StringPool.DecodeAndCache(4838, 0, 0);
	}

	public static string NetDiskHelper()
	{
		return StringPool.CachedStrings[4839] ?? StringPool.DecodeAndCache(4839, 0, 0);
	}

	public static string NetDiskName()
	{
		return StringPool.CachedStrings[4840] ?? StringPool.DecodeAndCache(4840, 0, 0);
	}

	public static string OC()
	{
		return StringPool.CachedStrings[4841] ?? StringPool.DecodeAndCache(4841, 0, 0);
	}

	public static string OU()
	{
		return StringPool.CachedStrings[4842] ?? StringPool.DecodeAndCache(4842, 0, 0);
	}

	public static string OV()
	{
		return StringPool.CachedStrings[4843] ?? StringPool.DecodeAndCache(4843, 0, 0);
	}

	public static string Ou()
	{
		return StringPool.CachedStrings[4844] ?? StringPool.DecodeAndCache(4844, 0, 0);
	}

	public static string PD()
	{
		return StringPool.CachedStrings[4845] ?? StringPool.DecodeAndCache(4845, 0, 0);
	}

	public static string Pan123_OAUTH_TOKEN_URL()
	{
		return StringPool.CachedStrings[4846] ?? StringPool.DecodeAndCache(4846, 0, 0);
	}

	public static string ParentIdQueryKey()
	{
		return StringPool.CachedStrings[4847] ?? StringPool.DecodeAndCache(4847, 0, 0);
	}

	public static string PathSeparatorFrom()
	{
		return StringPool.CachedStrings[4848] ?? StringPool.DecodeAndCache(4848, 0, 0);
	}

	public static string PathSeparatorTo()
	{
		return StringPool.CachedStrings[4849] ?? StringPool.DecodeAndCache(4849, 0, 0);
	}

	public static string Pe()
	{
		return StringPool.CachedStrings[4850] ?? StringPool.DecodeAndCache(4850, 0, 0);
	}

	public static string PhotosCollectionType()
	{
		return StringPool.CachedStrings[4851] ?? StringPool.DecodeAndCache(4851, 0, 0);
	}

	public static string PlayFailReason()
	{
		return StringPool.CachedStrings[4852] ?? StringPool.DecodeAndCache(4852, 0, 0);
	}

	public static string PlayingPath()
	{
		return StringPool.CachedStrings[4853] ?? StringPool.DecodeAndCache(4853, 0, 0);
	}

	public static string PlaylistItemType()
	{
		return StringPool.CachedStrings[4854] ?? StringPool.DecodeAndCache(4854, 0, 0);
	}

	public static string PlaylistSortByValue()
	{
		return StringPool.CachedStrings[4855] ?? StringPool.DecodeAndCache(4855, 0, 0);
	}

	public static string Pr()
	{
		return StringPool.CachedStrings[4856] ?? StringPool.DecodeAndCache(4856, 0, 0);
	}

	public static string ProgressEventName()
	{
		return StringPool.CachedStrings[4857] ?? StringPool.DecodeAndCache(4857, 0, 0);
	}

	public static string QB()
	{
		return StringPool.CachedStrings[4858] ?? StringPool.DecodeAndCache(4858, 0, 0);
	}

	public static string QW()
	{
		return StringPool.CachedStrings[4859] ?? StringPool.DecodeAndCache(4859, 0, 0);
	}

	public static string QX()
	{
		return StringPool.CachedStrings[4860] ?? StringPool.DecodeAndCache(4860, 0, 0);
	}

	public static string QY()
	{
		return StringPool.CachedStrings[4861] ?? StringPool.DecodeAndCache(4861, 0, 0);
	}

	public static string QZ()
	{
		return StringPool.CachedStrings[4862] ?? StringPool.DecodeAndCache(4862, 0, 0);
	}

	public static string Qa()
	{
		return StringPool.CachedStrings[4863] ?? StringPool.DecodeAndCache(4863, 0, 0);
	}

	public static string Qe()
	{
		return StringPool.CachedStrings[4864] ?? StringPool.DecodeAndCache(4864, 0, 0);
	}

	public static string QueryJoiner()
	{
		return StringPool.CachedStrings[4865] ?? StringPool.DecodeAndCache(4865, 0, 0);
	}

	public static string QueryPrefix()
	{
		return StringPool.CachedStrings[4866] ?? StringPool.DecodeAndCache(4866, 0, 0);
	}

	public static string QuerySeparator()
	{
		return StringPool.CachedStrings[4867] ?? StringPool.DecodeAndCache(4867, 0, 0);
	}

	public static string QueryStart()
	{
		return StringPool.CachedStrings[4868] ?? StringPool.DecodeAndCache(4868, 0, 0);
	}

	public static string Qv()
	{
		return StringPool.CachedStrings[4869] ?? StringPool.DecodeAndCache(4869, 0, 0);
	}

	public static string Qw()
	{
		return StringPool.CachedStrings[4870] ?? StringPool.DecodeAndCache(4870, 0, 0);
	}

	public static string Qx()
	{
		return StringPool.CachedStrings[4871] ?? StringPool.DecodeAndCache(4871, 0, 0);
	}

	public static string Qy()
	{
		return StringPool.CachedStrings[4872] ?? StringPool.DecodeAndCache(4872, 0, 0);
	}

	public static string Qz()
	{
		return StringPool.CachedStrings[4873] ?? StringPool.DecodeAndCache(4873, 0, 0);
	}

	public static string RE()
	{
		return StringPool.CachedStrings[4874] ?? StringPool.DecodeAndCache(4874, 0, 0);
	}

	public static string RH()
	{
		return StringPool.CachedStrings[4875] ?? StringPool.DecodeAndCache(4875, 0, 0);
	}

	public static string RI()
	{
		return StringPool.CachedStrings[4876] ?? StringPool.DecodeAndCache(4876, 0, 0);
	}

	public static string Rd()
	{
		return StringPool.CachedStrings[4877] ?? StringPool.DecodeAndCache(4877, 0, 0);
	}

	public static string RefreshToken资源()
	{
		return StringPool.CachedStrings[4878] ?? StringPool.DecodeAndCache(4878, 0, 0);
	}

	public static string RefreshToken资源_123()
	{
		return StringPool.CachedStrings[4879] ?? StringPool.DecodeAndCache(4879, 0, 0);
	}

	public static string RefreshToken资源_Json()
	{
		return StringPool.CachedStrings[4880] ?? StringPool.DecodeAndCache(4880, 0, 0);
	}

	public static string RequestHeaderName1()
	{
		return StringPool.CachedStrings[4881] ?? StringPool.DecodeAndCache(4881, 0, 0);
	}

	public static string RequestHeaderName2()
	{
		return StringPool.CachedStrings[4882] ?? StringPool.DecodeAndCache(4882, 0, 0);
	}

	public static string RequestHeaderName3()
	{
		return StringPool.CachedStrings[4883] ?? StringPool.DecodeAndCache(4883, 0, 0);
	}

	public static string RequestHeaderValue1()
	{
		return StringPool.CachedStrings[4884] ?? StringPool.DecodeAndCache(4884, 0, 0);
	}

	public static string RequestHeaderValue2()
	{
		return StringPool.CachedStrings[4885] ?? StringPool.DecodeAndCache(4885, 0, 0);
	}

	public static string RequestHeaderValue3()
	{
		return StringPool.CachedStrings[4886] ?? StringPool.DecodeAndCache(4886, 0, 0);
	}

	public static string ResourceDriveId()
	{
		return StringPool.CachedStrings[4887] ?? StringPool.DecodeAndCache(4887, 0, 0);
	}

	public static string ResponseLabel()
	{
		return StringPool.CachedStrings[4888] ?? StringPool.DecodeAndCache(4888, 0, 0);
	}

	public static string ResponseSeparator()
	{
		return StringPool.CachedStrings[4889] ?? StringPool.DecodeAndCache(4889, 0, 0);
	}

	public static string ResumeFieldsValue()
	{
		return StringPool.CachedStrings[4890] ?? StringPool.DecodeAndCache(4890, 0, 0);
	}

	public static string ResumeMethodName()
	{
		return StringPool.CachedStrings[4891] ?? StringPool.DecodeAndCache(4891, 0, 0);
	}

	public static string ResumePathSuffix()
	{
		return StringPool.CachedStrings[4892] ?? StringPool.DecodeAndCache(4892, 0, 0);
	}

	public static string ResumeQueryKeyA()
	{
		return StringPool.CachedStrings[4893] ?? StringPool.DecodeAndCache(4893, 0, 0);
	}

	public static string ResumeQueryKeyB()
	{
		return StringPool.CachedStrings[4894] ?? StringPool.DecodeAndCache(4894, 0, 0);
	}

	public static string ResumeQueryValueA()
	{
		return StringPool.CachedStrings[4895] ?? StringPool.DecodeAndCache(4895, 0, 0);
	}

	public static string ResumeQueryValueB()
	{
		return StringPool.CachedStrings[4896] ?? StringPool.DecodeAndCache(4896, 0, 0);
	}

	public static string ResumeRequestFailedMessage()
	{
		return StringPool.CachedStrings[4897] ?? StringPool.DecodeAndCache(4897, 0, 0);
	}

	public static string Rv()
	{
		return StringPool.CachedStrings[4898] ?? StringPool.DecodeAndCache(4898, 0, 0);
	}

	public static string ST()
	{
		return StringPool.CachedStrings[4899] ?? StringPool.DecodeAndCache(4899, 0, 0);
	}

	public static string SV()
	{
		return StringPool.CachedStrings[4900] ?? StringPool.DecodeAndCache(4900, 0, 0);
	}

	public static string SW()
	{
		return StringPool.CachedStrings[4901] ?? StringPool.DecodeAndCache(4901, 0, 0);
	}

	public static string SearchFieldsValue()
	{
		return StringPool.CachedStrings[4902] ?? StringPool.DecodeAndCache(4902, 0, 0);
	}

	public static string SearchMethodName()
	{
		return StringPool.CachedStrings[4903] ?? StringPool.DecodeAndCache(4903, 0, 0);
	}

	public static string SearchPathSegment()
	{
		return StringPool.CachedStrings[4904] ?? StringPool.DecodeAndCache(4904, 0, 0);
	}

	public static string SearchQueryKeyA()
	{
		return StringPool.CachedStrings[4905] ?? StringPool.DecodeAndCache(4905, 0, 0);
	}

	public static string SearchQueryKeyB()
	{
		return StringPool.CachedStrings[4906] ?? StringPool.DecodeAndCache(4906, 0, 0);
	}

	public static string SearchQueryValueA()
	{
		return StringPool.CachedStrings[4907] ?? StringPool.DecodeAndCache(4907, 0, 0);
	}

	public static string SearchTermQueryKey()
	{
		return StringPool.CachedStrings[4908] ?? StringPool.DecodeAndCache(4908, 0, 0);
	}

	public static string SeriesItemType()
	{
		return StringPool.CachedStrings[4909] ?? StringPool.DecodeAndCache(4909, 0, 0);
	}

	public static string Sj()
	{
		return StringPool.CachedStrings[4910] ?? StringPool.DecodeAndCache(4910, 0, 0);
	}

	public static string Sm()
	{
		return StringPool.CachedStrings[4911] ?? StringPool.DecodeAndCache(4911, 0, 0);
	}

	public static string SortByQueryKey()
	{
		return StringPool.CachedStrings[4912] ?? StringPool.DecodeAndCache(4912, 0, 0);
	}

	public static string SortOrderQueryKey()
	{
		return StringPool.CachedStrings[4913] ?? StringPool.DecodeAndCache(4913, 0, 0);
	}

	public static string SortRuleEmptyMessage()
	{
		return StringPool.CachedStrings[4914] ?? StringPool.DecodeAndCache(4914, 0, 0);
	}

	public static string SortRuleFailedMessage()
	{
		return StringPool.CachedStrings[4915] ?? StringPool.DecodeAndCache(4915, 0, 0);
	}

	public static string SortTypeFailedMessage()
	{
		return StringPool.CachedStrings[4916] ?? StringPool.DecodeAndCache(4916, 0, 0);
	}

	public static string Sq()
	{
		return StringPool.CachedStrings[4917] ?? StringPool.DecodeAndCache(4917, 0, 0);
	}

	public static string StartIndexQueryKey()
	{
		return StringPool.CachedStrings[4918] ?? StringPool.DecodeAndCache(4918, 0, 0);
	}

	public static string StoppedPath()
	{
		return StringPool.CachedStrings[4919] ?? StringPool.DecodeAndCache(4919, 0, 0);
	}

	public static string Su()
	{
		return StringPool.CachedStrings[4920] ?? StringPool.DecodeAndCache(4920, 0, 0);
	}

	public static string SubtitleAddedText()
	{
		return StringPool.CachedStrings[4921] ?? StringPool.DecodeAndCache(4921, 0, 0);
	}

	public static string SubtitleCacheFolder()
	{
		return StringPool.CachedStrings[4922] ?? StringPool.DecodeAndCache(4922, 0, 0);
	}

	public static string SubtitleDownloadFailedText()
	{
		return StringPool.CachedStrings[4923] ?? StringPool.DecodeAndCache(4923, 0, 0);
	}

	public static string SubtitleLevelLabel()
	{
		return StringPool.CachedStrings[4924] ?? StringPool.DecodeAndCache(4924, 0, 0);
	}

	public static string SubtitleLoadErrorText()
	{
		return StringPool.CachedStrings[4925] ?? StringPool.DecodeAndCache(4925, 0, 0);
	}

	public static string SubtitleMatchErrorText()
	{
		return StringPool.CachedStrings[4926] ?? StringPool.DecodeAndCache(4926, 0, 0);
	}

	public static string SubtitleMatchFailedText()
	{
		return StringPool.CachedStrings[4927] ?? StringPool.DecodeAndCache(4927, 0, 0);
	}

	public static string SubtitleNameLabel()
	{
		return StringPool.CachedStrings[4928] ?? StringPool.DecodeAndCache(4928, 0, 0);
	}

	public static string SubtitlePathLabel()
	{
		return StringPool.CachedStrings[4929] ?? StringPool.DecodeAndCache(4929, 0, 0);
	}

	public static string SubtitleRemovedText()
	{
		return StringPool.CachedStrings[4930] ?? StringPool.DecodeAndCache(4930, 0, 0);
	}

	public static string SubtitleUrlLabel()
	{
		return StringPool.CachedStrings[4931] ?? StringPool.DecodeAndCache(4931, 0, 0);
	}

	public static string Sv()
	{
		return StringPool.CachedStrings[4932] ?? StringPool.DecodeAndCache(4932, 0, 0);
	}

	public static string Sw()
	{
		return StringPool.CachedStrings[4933] ?? StringPool.DecodeAndCache(4933, 0, 0);
	}

	public static string TG()
	{
		return StringPool.CachedStrings[4934] ?? StringPool.DecodeAndCache(4934, 0, 0);
	}

	public static string TempFilePrefix()
	{
		return StringPool.CachedStrings[4935] ?? StringPool.DecodeAndCache(4935, 0, 0);
	}

	public static string ThreadIdLabel()
	{
		return StringPool.CachedStrings[4936] ?? StringPool.DecodeAndCache(4936, 0, 0);
	}

	public static string Token()
	{
		return StringPool.CachedStrings[4937] ?? StringPool.DecodeAndCache(4937, 0, 0);
	}

	public static string TokenCacheKeyPrefix()
	{
		return StringPool.CachedStrings[4938] ?? StringPool.DecodeAndCache(4938, 0, 0);
	}

	public static string TokenDescriptionPrefix()
	{
		return StringPool.CachedStrings[4939] ?? StringPool.DecodeAndCache(4939, 0, 0);
	}

	public static string TokenHeaderName()
	{
		return StringPool.CachedStrings[4940] ?? StringPool.DecodeAndCache(4940, 0, 0);
	}

	public static string TokenParamName()
	{
		return StringPool.CachedStrings[4941] ?? StringPool.DecodeAndCache(4941, 0, 0);
	}

	public static string TokenType()
	{
		return StringPool.CachedStrings[4942] ?? StringPool.DecodeAndCache(4942, 0, 0);
	}

	public static string Token刷新失败()
	{
		return StringPool.CachedStrings[4943] ?? StringPool.DecodeAndCache(4943, 0, 0);
	}

	public static string Token刷新文本()
	{
		return StringPool.CachedStrings[4944] ?? StringPool.DecodeAndCache(4944, 0, 0);
	}

	public static string Token刷新请求响应()
	{
		return StringPool.CachedStrings[4945] ?? StringPool.DecodeAndCache(4945, 0, 0);
	}

	public static string Token刷新请求异常()
	{
		return StringPool.CachedStrings[4946] ?? StringPool.DecodeAndCache(4946, 0, 0);
	}

	public static string Token正在刷新代码()
	{
		return StringPool.CachedStrings[4947] ?? StringPool.DecodeAndCache(4947, 0, 0);
	}

	public static string Token缺失字段()
	{
		return StringPool.CachedStrings[4948] ?? StringPool.DecodeAndCache(4948, 0, 0);
	}

	public static string TvShowsCollectionType()
	{
		return StringPool.CachedStrings[4949] ?? StringPool.DecodeAndCache(4949, 0, 0);
	}

	public static string UB()
	{
		return StringPool.CachedStrings[4950] ?? StringPool.DecodeAndCache(4950, 0, 0);
	}

	public static string UC()
	{
		return StringPool.CachedStrings[4951] ?? StringPool.DecodeAndCache(4951, 0, 0);
	}

	public static string Ub()
	{
		return StringPool.CachedStrings[4952] ?? StringPool.DecodeAndCache(4952, 0, 0);
	}

	public static string UnknownMediaTypeLogLabel()
	{
		return StringPool.CachedStrings[4953] ?? StringPool.DecodeAndCache(4953, 0, 0);
	}

	public static string UnknownMediaTypeLogPrefix()
	{
		return StringPool.CachedStrings[4954] ?? StringPool.DecodeAndCache(4954, 0, 0);
	}

	public static string UnknownSourceLogLabel()
	{
		return StringPool.CachedStrings[4955] ?? StringPool.DecodeAndCache(4955, 0, 0);
	}

	public static string UnknownSourceLogPrefix()
	{
		return StringPool.CachedStrings[4956] ?? StringPool.DecodeAndCache(4956, 0, 0);
	}

	public static string UpdateTime()
	{
		return StringPool.CachedStrings[4957] ?? StringPool.DecodeAndCache(4957, 0, 0);
	}

	public static string UserDescriptionPrefix()
	{
		return StringPool.CachedStrings[4958] ?? StringPool.DecodeAndCache(4958, 0, 0);
	}

	public static string UserId()
	{
		return StringPool.CachedStrings[4959] ?? StringPool.DecodeAndCache(4959, 0, 0);
	}

	public static string Username()
	{
		return StringPool.CachedStrings[4960] ?? StringPool.DecodeAndCache(4960, 0, 0);
	}

	public static string UsersPathSegment()
	{
		return StringPool.CachedStrings[4961] ?? StringPool.DecodeAndCache(4961, 0, 0);
	}

	public static string Utf8CharSet()
	{
		return StringPool.CachedStrings[4962] ?? StringPool.DecodeAndCache(4962, 0, 0);
	}

	public static string Uz()
	{
		return StringPool.CachedStrings[4963] ?? StringPool.DecodeAndCache(4963, 0, 0);
	}

	public static string VA()
	{
		return StringPool.CachedStrings[4964] ?? StringPool.DecodeAndCache(4964, 0, 0);
	}

	public static string VE()
	{
		return StringPool.CachedStrings[4965] ?? StringPool.DecodeAndCache(4965, 0, 0);
	}

	public static string VI()
	{
		return StringPool.CachedStrings[4966] ?? StringPool.DecodeAndCache(4966, 0, 0);
	}

	public static string VJ()
	{
		return StringPool.CachedStrings[4967] ?? StringPool.DecodeAndCache(4967, 0, 0);
	}

	public static string VK()
	{
		return StringPool.CachedStrings[4968] ?? StringPool.DecodeAndCache(4968, 0, 0);
	}

	public static string VL()
	{
		return StringPool.CachedStrings[4969] ?? StringPool.DecodeAndCache(4969, 0, 0);
	}

	public static string VM()
	{
		return StringPool.CachedStrings[4970] ?? StringPool.DecodeAndCache(4970, 0, 0);
	}

	public static string VO()
	{
		return StringPool.CachedStrings[4971] ?? StringPool.DecodeAndCache(4971, 0, 0);
	}

	public static string VP()
	{
		return StringPool.CachedStrings[4972] ?? StringPool.DecodeAndCache(4972, 0, 0);
	}

	public static string VQ()
	{
		return StringPool.CachedStrings[4973] ?? StringPool.DecodeAndCache(4973, 0, 0);
	}

	public static string VR()
	{
		return StringPool.CachedStrings[4974] ?? StringPool.DecodeAndCache(4974, 0, 0);
	}

	public static string VS()
	{
		return StringPool.CachedStrings[4975] ?? StringPool.DecodeAndCache(4975, 0, 0);
	}

	public static string VT()
	{
		return StringPool.CachedStrings[4976] ?? StringPool.DecodeAndCache(4976, 0, 0);
	}

	public static string VU()
	{
		return StringPool.CachedStrings[4977] ?? StringPool.DecodeAndCache(4977, 0, 0);
	}

	public static string VV()
	{
		return StringPool.CachedStrings[4978] ?? StringPool.DecodeAndCache(4978, 0, 0);
	}

	public static string VW()
	{
		return StringPool.CachedStrings[4979] ?? StringPool.DecodeAndCache(4979, 0, 0);
	}

	public static string VX()
	{
		return StringPool.CachedStrings[4980] ?? StringPool.DecodeAndCache(4980, 0, 0);
	}

	public static string VY()
	{
		return StringPool.CachedStrings[4981] ?? StringPool.DecodeAndCache(4981, 0, 0);
	}

	public static string VZ()
	{
		return StringPool.CachedStrings[4982] ?? StringPool.DecodeAndCache(4982, 0, 0);
	}

	public static string Vc()
	{
		return StringPool.CachedStrings[4983] ?? StringPool.DecodeAndCache(4983, 0, 0);
	}

	public static string Vd()
	{
		return StringPool.CachedStrings[4984] ?? StringPool.DecodeAndCache(4984, 0, 0);
	}

	public static string VersionFieldSeparator()
	{
		return StringPool.CachedStrings[4985] ?? StringPool.DecodeAndCache(4985, 0, 0);
	}

	public static string Vi()
	{
		return StringPool.CachedStrings[4986] ?? StringPool.DecodeAndCache(4986, 0, 0);
	}

	public static string VipExpire()
	{
		return StringPool.CachedStrings[4987] ?? StringPool.DecodeAndCache(4987, 0, 0);
	}

	public static string VipLevel()
	{
		return StringPool.CachedStrings[4988] ?? StringPool.DecodeAndCache(4988, 0, 0);
	}

	public static string Vj()
	{
		return StringPool.CachedStrings[4989] ?? StringPool.DecodeAndCache(4989, 0, 0);
	}

	public static string Vk()
	{
		return StringPool.CachedStrings[4990] ?? StringPool.DecodeAndCache(4990, 0, 0);
	}

	public static string Vl()
	{
		return StringPool.CachedStrings[4991] ?? StringPool.DecodeAndCache(4991, 0, 0);
	}

	public static string Vm()
	{
		return StringPool.CachedStrings[4992] ?? StringPool.DecodeAndCache(4992, 0, 0);
	}

	public static string Vn()
	{
		return StringPool.CachedStrings[4993] ?? StringPool.DecodeAndCache(4993, 0, 0);
	}

	public static string Vo()
	{
		return StringPool.CachedStrings[4994] ?? StringPool.DecodeAndCache(4994, 0, 0);
	}

	public static string Vq()
	{
		return StringPool.CachedStrings[4995] ?? StringPool.DecodeAndCache(4995, 0, 0);
	}

	public static string Vr()
	{
		return StringPool.CachedStrings[4996] ?? StringPool.DecodeAndCache(4996, 0, 0);
	}

	public static string Vs()
	{
		return StringPool.CachedStrings[4997] ?? StringPool.DecodeAndCache(4997, 0, 0);
	}

	public static string Vt()
	{
		return StringPool.CachedStrings[4998] ?? StringPool.DecodeAndCache(4998, 0, 0);
	}

	public static string Vu()
	{
		return StringPool.CachedStrings[4999] ?? StringPool.DecodeAndCache(4999, 0, 0);
	}

	public static string Vv()
	{
		return StringPool.CachedStrings[5000] ?? StringPool.DecodeAndCache(5000, 0, 0);
	}

	public static string Vw()
	{
		return StringPool.CachedStrings[5001] ?? StringPool.DecodeAndCache(5001, 0, 0);
	}

	public static string Vy()
	{
		return StringPool.CachedStrings[5002] ?? StringPool.DecodeAndCache(5002, 0, 0);
	}

	public static string WA()
	{
		return StringPool.CachedStrings[5003] ?? StringPool.DecodeAndCache(5003, 0, 0);
	}

	public static string WD()
	{
		return StringPool.CachedStrings[5004] ?? StringPool.DecodeAndCache(5004, 0, 0);
	}

	public static string WZ()
	{
		return StringPool.CachedStrings[5005] ?? StringPool.DecodeAndCache(5005, 0, 0);
	}

	public static string WopanCredentialsMissingText()
	{
		return StringPool.CachedStrings[5006] ?? StringPool.DecodeAndCache(5006, 0, 0);
	}

	public static string WopanCredentialsRetryText()
	{
		return StringPool.CachedStrings[5007] ?? StringPool.DecodeAndCache(5007, 0, 0);
	}

	public static string WopanPlayUrlFailedText()
	{
		return StringPool.CachedStrings[5008] ?? StringPool.DecodeAndCache(5008, 0, 0);
	}

	public static string Wz()
	{
		return StringPool.CachedStrings[5009] ?? StringPool.DecodeAndCache(5009, 0, 0);
	}

	public static string XE()
	{
		return StringPool.CachedStrings[5010] ?? StringPool.DecodeAndCache(5010, 0, 0);
	}

	public static string XF()
	{
		return StringPool.CachedStrings[5011] ?? StringPool.DecodeAndCache(5011, 0, 0);
	}

	public static string XG()
	{
		return StringPool.CachedStrings[5012] ?? StringPool.DecodeAndCache(5012, 0, 0);
	}

	public static string XH()
	{
		return StringPool.CachedStrings[5013] ?? StringPool.DecodeAndCache(5013, 0, 0);
	}

	public static string XL()
	{
		return StringPool.CachedStrings[5014] ?? StringPool.DecodeAndCache(5014, 0, 0);
	}

	public static string XW()
	{
		return StringPool.CachedStrings[5015] ?? StringPool.DecodeAndCache(5015, 0, 0);
	}

	public static string XX()
	{
		return StringPool.CachedStrings[5016] ?? StringPool.DecodeAndCache(5016, 0, 0);
	}

	public static string XY()
	{
		return StringPool.CachedStrings[5017] ?? StringPool.DecodeAndCache(5017, 0, 0);
	}

	public static string Xe()
	{
		return StringPool.CachedStrings[5018] ?? StringPool.DecodeAndCache(5018, 0, 0);
	}

	public static string Xf()
	{
		return StringPool.CachedStrings[5019] ?? StringPool.DecodeAndCache(5019, 0, 0);
	}

	public static string Xg()
	{
		return StringPool.CachedStrings[5020] ?? StringPool.DecodeAndCache(5020, 0, 0);
	}

	public static string Xh()
	{
		return StringPool.CachedStrings[5021] ?? StringPool.DecodeAndCache(5021, 0, 0);
	}

	public static string Xk()
	{
		return StringPool.CachedStrings[5022] ?? StringPool.DecodeAndCache(5022, 0, 0);
	}

	public static string Xw()
	{
		return StringPool.CachedStrings[5023] ?? StringPool.DecodeAndCache(5023, 0, 0);
	}

	public static string Xx()
	{
		return StringPool.CachedStrings[5024] ?? StringPool.DecodeAndCache(5024, 0, 0);
	}

	public static string Xy()
	{
		return StringPool.CachedStrings[5025] ?? StringPool.DecodeAndCache(5025, 0, 0);
	}

	public static string YU()
	{
		return StringPool.CachedStrings[5026] ?? StringPool.DecodeAndCache(5026, 0, 0);
	}

	public static string YV()
	{
		return StringPool.CachedStrings[5027] ?? StringPool.DecodeAndCache(5027, 0, 0);
	}

	public static string YY()
	{
		return StringPool.CachedStrings[5028] ?? StringPool.DecodeAndCache(5028, 0, 0);
	}

	public static string Yn()
	{
		return StringPool.CachedStrings[5029] ?? StringPool.DecodeAndCache(5029, 0, 0);
	}

	public static string Yun123_CLIENT_ID()
	{
		return StringPool.CachedStrings[5030] ?? StringPool.DecodeAndCache(5030, 0, 0);
	}

	public static string Yun123_SECRET()
	{
		return StringPool.CachedStrings[5031] ?? StringPool.DecodeAndCache(5031, 0, 0);
	}

	public static string Yx()
	{
		return StringPool.CachedStrings[5032] ?? StringPool.DecodeAndCache(5032, 0, 0);
	}

	public static string ZA()
	{
		return StringPool.CachedStrings[5033] ?? StringPool.DecodeAndCache(5033, 0, 0);
	}

	public static string Za()
	{
		return StringPool.CachedStrings[5034] ?? StringPool.DecodeAndCache(5034, 0, 0);
	}

	/// <summary>
	/// The leading underscore is part of the member name; the accessor reads slot 5035.
	/// </summary>
	public static string _Token刷新服务器响应()
	{
		return StringPool.CachedStrings[5035] ?? StringPool.DecodeAndCache(5035, 0, 0);
	}

	public static string _UserId()
	{
		return StringPool.CachedStrings[5036] ?? StringPool.DecodeAndCache(5036, 0, 0);
	}

	public static string aAF()
	{
		return StringPool.CachedStrings[5037] ?? StringPool.DecodeAndCache(5037, 0, 0);
	}

	public static string aDA()
	{
		return StringPool.CachedStrings[5038] ?? StringPool.DecodeAndCache(5038, 0, 0);
	}

	public static string aEK()
	{
		return StringPool.CachedStrings[5039] ?? StringPool.DecodeAndCache(5039, 0, 0);
	}

	public static string aEL()
	{
		return StringPool.CachedStrings[5040] ?? StringPool.DecodeAndCache(5040, 0, 0);
	}

	public static string aEN()
	{
		return StringPool.CachedStrings[5041] ?? StringPool.DecodeAndCache(5041, 0, 0);
	}

	public static string aEk()
	{
		return StringPool.CachedStrings[5042] ?? StringPool.DecodeAndCache(5042, 0, 0);
	}

	public static string aEl()
	{
		return StringPool.CachedStrings[5043] ?? StringPool.DecodeAndCache(5043, 0, 0);
	}

	public static string aEm()
	{
		return StringPool.CachedStrings[5044] ?? StringPool.DecodeAndCache(5044, 0, 0);
	}

	public static string aEn()
	{
		return StringPool.CachedStrings[5045] ?? StringPool.DecodeAndCache(5045, 0, 0);
	}

	public static string aEv()
	{
		return StringPool.CachedStrings[5046] ?? StringPool.DecodeAndCache(5046, 0, 0);
	}

	public static string aFB()
	{
		return StringPool.CachedStrings[5047] ?? StringPool.DecodeAndCache(5047, 0, 0);
	}

	public static string aFJ()
	{
		return StringPool.CachedStrings[5048] ?? StringPool.DecodeAndCache(5048, 0, 0);
	}

	public static string aFb()
	{
		return StringPool.CachedStrings[5049] ?? StringPool.DecodeAndCache(5049, 0, 0);
	}

	public static string aGH()
	{
		return StringPool.CachedStrings[5050] ?? StringPool.DecodeAndCache(5050, 0, 0);
	}

	public static string aGI()
	{
		return StringPool.CachedStrings[5051] ?? StringPool.DecodeAndCache(5051, 0, 0);
	}

	public static string aGY()
	{
		return StringPool.CachedStrings[5052] ?? StringPool.DecodeAndCache(5052, 0, 0);
	}

	public static string aGZ()
	{
		return StringPool.CachedStrings[5053] ?? StringPool.DecodeAndCache(5053, 0, 0);
	}

	public static string aGh()
	{
		return StringPool.CachedStrings[5054] ?? StringPool.DecodeAndCache(5054, 0, 0);
	}

	public static string aGi()
	{
		return StringPool.CachedStrings[5055] ?? StringPool.DecodeAndCache(5055, 0, 0);
	}

	public static string aGy()
	{
		return StringPool.CachedStrings[5056] ?? StringPool.DecodeAndCache(5056, 0, 0);
	}

	public static string aGz()
	{
		return StringPool.CachedStrings[5057] ?? StringPool.DecodeAndCache(5057, 0, 0);
	}

	public static string aHB()
	{
		return StringPool.CachedStrings[5058] ?? StringPool.DecodeAndCache(5058, 0, 0);
	}

	public static string aHF()
	{
		return StringPool.CachedStrings[5059] ?? StringPool.DecodeAndCache(5059, 0, 0);
	}

	public static string aHG()
	{
		return StringPool.CachedStrings[5060] ?? StringPool.DecodeAndCache(5060, 0, 0);
	}

	public static string aHH()
	{
		return StringPool.CachedStrings[5061] ?? StringPool.DecodeAndCache(5061, 0, 0);
	}

	public static string aHI()
	{
		return StringPool.CachedStrings[5062] ?? StringPool.DecodeAndCache(5062, 0, 0);
	}

	public static string aHN()
	{
		return StringPool.CachedStrings[5063] ?? StringPool.DecodeAndCache(5063, 0, 0);
	}

	public static string aHe()
	{
		return StringPool.CachedStrings[5064] ?? StringPool.DecodeAndCache(5064, 0, 0);
	}

	public static string aHf()
	{
		return StringPool.CachedStrings[5065] ?? StringPool.DecodeAndCache(5065, 0, 0);
	}

	public static string aHg()
	{
		return StringPool.CachedStrings[5066] ?? StringPool.DecodeAndCache(5066, 0, 0);
	}

	public static string aHh()
	{
		return StringPool.CachedStrings[5067] ?? StringPool.DecodeAndCache(5067, 0, 0);
	}

	public static string aJA()
	{
		return StringPool.CachedStrings[5068] ?? StringPool.DecodeAndCache(5068, 0, 0);
	}

	public static string aJB()
	{
		return StringPool.CachedStrings[5069] ?? StringPool.DecodeAndCache(5069, 0, 0);
	}

	public static string aJC()
	{
		return StringPool.CachedStrings[5070] ?? StringPool.DecodeAndCache(5070, 0, 0);
	}

	public static string aJD()
	{
		return StringPool.CachedStrings[5071] ?? StringPool.DecodeAndCache(5071, 0, 0);
	}

	public static string aJE()
	{
		return StringPool.CachedStrings[5072] ?? StringPool.DecodeAndCache(5072, 0, 0);
	}

	public static string aJF()
	{
		return StringPool.CachedStrings[5073] ?? StringPool.DecodeAndCache(5073, 0, 0);
	}

	public static string aJG()
	{
		return StringPool.CachedStrings[5074] ?? StringPool.DecodeAndCache(5074, 0, 0);
	}

	public static string aJH()
	{
		return StringPool.CachedStrings[5075] ?? StringPool.DecodeAndCache(5075, 0, 0);
	}

	public static string aJI()
	{
		return StringPool.CachedStrings[5076] ?? StringPool.DecodeAndCache(5076, 0, 0);
	}

	public static string aJJ()
	{
		return StringPool.CachedStrings[5077] ?? StringPool.DecodeAndCache(5077, 0, 0);
	}

	public static string aJK()
	{
		return StringPool.CachedStrings[5078] ?? StringPool.DecodeAndCache(5078, 0, 0);
	}

	public static string aJL()
	{
		return StringPool.CachedStrings[5079] ?? StringPool.DecodeAndCache(5079, 0, 0);
	}

	public static string aJM()
	{
		return StringPool.CachedStrings[5080] ?? StringPool.DecodeAndCache(5080, 0, 0);
	}

	public static string aJN()
	{
		return StringPool.CachedStrings[5081] ?? StringPool.DecodeAndCache(5081, 0, 0);
	}

	public static string aJO()
	{
		return StringPool.CachedStrings[5082] ?? StringPool.DecodeAndCache(5082, 0, 0);
	}

	public static string aJP()
	{
		return StringPool.CachedStrings[5083] ?? StringPool.DecodeAndCache(5083, 0, 0);
	}

	public static string aJQ()
	{
		return StringPool.CachedStrings[5084] ?? StringPool.DecodeAndCache(5084, 0, 0);
	}

	public static string aJR()
	{
		return StringPool.CachedStrings[5085] ?? StringPool.DecodeAndCache(5085, 0, 0);
	}

	public static string aJS()
	{
		return StringPool.CachedStrings[5086] ?? StringPool.DecodeAndCache(5086, 0, 0);
	}

	public static string aJT()
	{
		return StringPool.CachedStrings[5087] ?? StringPool.DecodeAndCache(5087, 0, 0);
	}

	public static string aJU()
	{
		return StringPool.CachedStrings[5088] ?? StringPool.DecodeAndCache(5088, 0, 0);
	}

	public static string aJV()
	{
		return StringPool.CachedStrings[5089] ?? StringPool.DecodeAndCache(5089, 0, 0);
	}

	public static string aJW()
	{
		return StringPool.CachedStrings[5090] ?? StringPool.DecodeAndCache(5090, 0, 0);
	}

	public static string aJX()
	{
		return StringPool.CachedStrings[5091] ?? StringPool.DecodeAndCache(5091, 0, 0);
	}

	public static string aJY()
	{
		return StringPool.CachedStrings[5092] ?? StringPool.DecodeAndCache(5092, 0, 0);
	}

	public static string aJZ()
	{
		return StringPool.CachedStrings[5093] ?? StringPool.DecodeAndCache(5093, 0, 0);
	}

	public static string aJa()
	{
		return StringPool.CachedStrings[5094] ?? StringPool.DecodeAndCache(5094, 0, 0);
	}

	public static string aJb()
	{
		return StringPool.CachedStrings[5095] ?? StringPool.DecodeAndCache(5095, 0, 0);
	}

	public static string aJc()
	{
		return StringPool.CachedStrings[5096] ?? StringPool.DecodeAndCache(5096, 0, 0);
	}

	public static string aJd()
	{
		return StringPool.CachedStrings[5097] ?? StringPool.DecodeAndCache(5097, 0, 0);
	}

	public static string aJe()
	{
		return StringPool.CachedStrings[5098] ?? StringPool.DecodeAndCache(5098, 0, 0);
	}

	public static string aJf()
	{
		return StringPool.CachedStrings[5099] ?? StringPool.DecodeAndCache(5099, 0, 0);
	}

	public static string aJg()
	{
		return StringPool.CachedStrings[5100] ?? StringPool.DecodeAndCache(5100, 0, 0);
	}

	public static string aJj()
	{
		return StringPool.CachedStrings[5101] ?? StringPool.DecodeAndCache(5101, 0, 0);
	}

	public static string aJk()
	{
		return StringPool.CachedStrings[5102] ?? StringPool.DecodeAndCache(5102, 0, 0);
	}

	public static string aJl()
	{
		return StringPool.CachedStrings[5103] ?? StringPool.DecodeAndCache(5103, 0, 0);
	}

	public static string aJm()
	{
		return StringPool.CachedStrings[5104] ?? StringPool.DecodeAndCache(5104, 0, 0);
	}

	public static string aJn()
	{
		return StringPool.CachedStrings[5105] ?? StringPool.DecodeAndCache(5105, 0, 0);
	}

	public static string aJo()
	{
		return StringPool.CachedStrings[5106] ?? StringPool.DecodeAndCache(5106, 0, 0);
	}

	public static string aJp()
	{
		return StringPool.CachedStrings[5107] ?? StringPool.DecodeAndCache(5107, 0, 0);
	}

	public static string aJq()
	{
		return StringPool.CachedStrings[5108] ?? StringPool.DecodeAndCache(5108, 0, 0);
	}

	public static string aJr()
	{
		return StringPool.CachedStrings[5109] ?? StringPool.DecodeAndCache(5109, 0, 0);
	}

	public static string aJs()
	{
		return StringPool.CachedStrings[5110] ?? StringPool.DecodeAndCache(5110, 0, 0);
	}

	public static string aJt()
	{
		return StringPool.CachedStrings[5111] ?? StringPool.DecodeAndCache(5111, 0, 0);
	}

	public static string aJu()
	{
		return StringPool.CachedStrings[5112] ?? StringPool.DecodeAndCache(5112, 0, 0);
	}

	public static string aJv()
	{
		return StringPool.CachedStrings[5113] ?? StringPool.DecodeAndCache(5113, 0, 0);
	}

	public static string aJw()
	{
		return StringPool.CachedStrings[5114] ?? StringPool.DecodeAndCache(5114, 0, 0);
	}

	public static string aJx()
	{
		return StringPool.CachedStrings[5115] ?? StringPool.DecodeAndCache(5115, 0, 0);
	}

	public static string aJy()
	{
		return StringPool.CachedStrings[5116] ?? StringPool.DecodeAndCache(5116, 0, 0);
	}

	public static string aJz()
	{
		return StringPool.CachedStrings[5117] ?? StringPool.DecodeAndCache(5117, 0, 0);
	}

	public static string aKA()
	{
		return StringPool.CachedStrings[5118] ?? StringPool.DecodeAndCache(5118, 0, 0);
	}

	public static string aKV()
	{
		return StringPool.CachedStrings[5119] ?? StringPool.DecodeAndCache(5119, 0, 0);
	}

	public static string aKW()
	{
		return StringPool.CachedStrings[5120] ?? StringPool.DecodeAndCache(5120, 0, 0);
	}

	public static string aKY()
	{
		return StringPool.CachedStrings[5121] ?? StringPool.DecodeAndCache(5121, 0, 0);
	}

	public static string aKu()
	{
		return StringPool.CachedStrings[5122] ?? StringPool.DecodeAndCache(5122, 0, 0);
	}

	public static string aKv()
	{
		return StringPool.CachedStrings[5123] ?? StringPool.DecodeAndCache(5123, 0, 0);
	}

	public static string aKw()
	{
		return StringPool.CachedStrings[5124] ?? StringPool.DecodeAndCache(5124, 0, 0);
	}

	public static string aKx()
	{
		return StringPool.CachedStrings[5125] ?? StringPool.DecodeAndCache(5125, 0, 0);
	}

	public static string aME()
	{
		return StringPool.CachedStrings[5126] ?? StringPool.DecodeAndCache(5126, 0, 0);
	}

	public static string aMF()
	{
		return StringPool.CachedStrings[5127] ?? StringPool.DecodeAndCache(5127, 0, 0);
	}

	public static string aMG()
	{
		return StringPool.CachedStrings[5128] ?? StringPool.DecodeAndCache(5128, 0, 0);
	}

	public static string aMI()
	{
		return StringPool.CachedStrings[5129] ?? StringPool.DecodeAndCache(5129, 0, 0);
	}

	public static string aMJ()
	{
		return StringPool.CachedStrings[5130] ?? StringPool.DecodeAndCache(5130, 0, 0);
	}

	public static string aMK()
	{
		return StringPool.CachedStrings[5131] ?? StringPool.DecodeAndCache(5131, 0, 0);
	}

	public static string aML()
	{
		return StringPool.CachedStrings[5132] ?? StringPool.DecodeAndCache(5132, 0, 0);
	}

	public static string aMM()
	{
		return StringPool.CachedStrings[5133] ?? StringPool.DecodeAndCache(5133, 0, 0);
	}

	public static string aMN()
	{
		return StringPool.CachedStrings[5134] ?? StringPool.DecodeAndCache(5134, 0, 0);
	}

	public static string aMP()
	{
		return StringPool.CachedStrings[5135] ?? StringPool.DecodeAndCache(5135, 0, 0);
	}

	public static string aMe()
	{
		return StringPool.CachedStrings[5136] ?? StringPool.DecodeAndCache(5136, 0, 0);
	}

	public static string aMf()
	{
		return StringPool.CachedStrings[5137] ?? StringPool.DecodeAndCache(5137, 0, 0);
	}

	public static string aMg()
	{
		return StringPool.CachedStrings[5138] ?? StringPool.DecodeAndCache(5138, 0, 0);
	}

	public static string aMh()
	{
		return StringPool.CachedStrings[5139] ?? StringPool.DecodeAndCache(5139, 0, 0);
	}

	public static string aMi()
	{
		return StringPool.CachedStrings[5140] ?? StringPool.DecodeAndCache(5140, 0, 0);
	}

	public static string aMj()
	{
		return StringPool.CachedStrings[5141] ?? StringPool.DecodeAndCache(5141, 0, 0);
	}

	public static string aMk()
	{
		return StringPool.CachedStrings[5142] ?? StringPool.DecodeAndCache(5142, 0, 0);
	}

	public static string aMl()
	{
		return StringPool.CachedStrings[5143] ?? StringPool.DecodeAndCache(5143, 0, 0);
	}

	public static string aMm()
	{
		return StringPool.CachedStrings[5144] ?? StringPool.DecodeAndCache(5144, 0, 0);
	}

	public static string aMn()
	{
		return StringPool.CachedStrings[5145] ?? StringPool.DecodeAndCache(5145, 0, 0);
	}

	public static string aMo()
	{
		return StringPool.CachedStrings[5146] ?? StringPool.DecodeAndCache(5146, 0, 0);
	}

	public static string aNB()
	{
		return StringPool.CachedStrings[5147] ?? StringPool.DecodeAndCache(5147, 0, 0);
	}

	public static string aNC()
	{
		return StringPool.CachedStrings[5148] ?? StringPool.DecodeAndCache(5148, 0, 0);
	}

	public static string aND()
	{
		return StringPool.CachedStrings[5149] ?? StringPool.DecodeAndCache(5149, 0, 0);
	}

	public static string aNE()
	{
		return StringPool.CachedStrings[5150] ?? StringPool.DecodeAndCache(5150, 0, 0);
	}

	public static string aNF()
	{
		return StringPool.CachedStrings[5151] ?? StringPool.DecodeAndCache(5151, 0, 0);
	}

	public static string aNH()
	{
		return StringPool.CachedStrings[5152] ?? StringPool.DecodeAndCache(5152, 0, 0);
	}

	public static string aNI()
	{
		return StringPool.CachedStrings[5153] ?? StringPool.DecodeAndCache(5153, 0, 0);
	}

	public static string aNJ()
	{
		return StringPool.CachedStrings[5154] ?? StringPool.DecodeAndCache(5154, 0, 0);
	}

	public static string aNK()
	{
		return StringPool.CachedStrings[5155] ?? StringPool.DecodeAndCache(5155, 0, 0);
	}

	public static string aNL()
	{
		return StringPool.CachedStrings[5156] ?? StringPool.DecodeAndCache(5156, 0, 0);
	}

	public static string aNM()
	{
		return StringPool.CachedStrings[5157] ?? StringPool.DecodeAndCache(5157, 0, 0);
	}

	public static string aNN()
	{
		return StringPool.CachedStrings[5158] ?? StringPool.DecodeAndCache(5158, 0, 0);
	}

	public static string aNO()
	{
		return StringPool.CachedStrings[5159] ?? StringPool.DecodeAndCache(5159, 0, 0);
	}

	public static string aNP()
	{
		return StringPool.CachedStrings[5160] ?? StringPool.DecodeAndCache(5160, 0, 0);
	}

	public static string aNb()
	{
		return StringPool.CachedStrings[5161] ?? StringPool.DecodeAndCache(5161, 0, 0);
	}

	public static string aNc()
	{
		return StringPool.CachedStrings[5162] ?? StringPool.DecodeAndCache(5162, 0, 0);
	}

	public static string aNd()
	{
		return StringPool.CachedStrings[5163] ?? StringPool.DecodeAndCache(5163, 0, 0);
	}

	public static string aNe()
	{
		return StringPool.CachedStrings[5164] ?? StringPool.DecodeAndCache(5164, 0, 0);
	}

	public static string aNg()
	{
		return StringPool.CachedStrings[5165] ?? StringPool.DecodeAndCache(5165, 0, 0);
	}

	public static string aNh()
	{
		return StringPool.CachedStrings[5166] ?? StringPool.DecodeAndCache(5166, 0, 0);
	}

	public static string aNj()
	{
		return StringPool.CachedStrings[5167] ?? StringPool.DecodeAndCache(5167, 0, 0);
	}

	public static string aNk()
	{
		return StringPool.CachedStrings[5168] ?? StringPool.DecodeAndCache(5168, 0, 0);
	}

	public static string aNl()
	{
		return StringPool.CachedStrings[5169] ?? StringPool.DecodeAndCache(5169, 0, 0);
	}

	public static string aNm()
	{
		return StringPool.CachedStrings[5170] ?? StringPool.DecodeAndCache(5170, 0, 0);
	}

	public static string aNn()
	{
		return StringPool.CachedStrings[5171] ?? StringPool.DecodeAndCache(5171, 0, 0);
	}

	public static string aOA()
	{
		return StringPool.CachedStrings[5172] ?? StringPool.DecodeAndCache(5172, 0, 0);
	}

	public static string aOB()
	{
		return StringPool.CachedStrings[5173] ?? StringPool.DecodeAndCache(5173, 0, 0);
	}

	public static string aOF()
	{
		return StringPool.CachedStrings[5174] ?? StringPool.DecodeAndCache(5174, 0, 0);
	}

	public static string aOO()
	{
		return StringPool.CachedStrings[5175] ?? StringPool.DecodeAndCache(5175, 0, 0);
	}

	public static string aOP()
	{
		return StringPool.CachedStrings[5176] ?? StringPool.DecodeAndCache(5176, 0, 0);
	}

	public static string aOQ()
	{
		return StringPool.CachedStrings[5177] ?? StringPool.DecodeAndCache(5177, 0, 0);
	}

	public static string aOV()
	{
		return StringPool.CachedStrings[5178] ?? StringPool.DecodeAndCache(5178, 0, 0);
	}

	public static string aOW()
	{
		return StringPool.CachedStrings[5179] ?? StringPool.DecodeAndCache(5179, 0, 0);
	}

	public static string aOX()
	{
		return StringPool.CachedStrings[5180] ?? StringPool.DecodeAndCache(5180, 0, 0);
	}

	public static string aOY()
	{
		return StringPool.CachedStrings[5181] ?? StringPool.DecodeAndCache(5181, 0, 0);
	}

	public static string aOZ()
	{
		return StringPool.CachedStrings[5182] ?? StringPool.DecodeAndCache(5182, 0, 0);
	}

	public static string aOa()
	{
		return StringPool.CachedStrings[5183] ?? StringPool.DecodeAndCache(5183, 0, 0);
	}

	public static string aOc()
	{
		return StringPool.CachedStrings[5184] ?? StringPool.DecodeAndCache(5184, 0, 0);
	}

	public static string aOn()
	{
		return StringPool.CachedStrings[5185] ?? StringPool.DecodeAndCache(5185, 0, 0);
	}

	public static string aOo()
	{
		return StringPool.CachedStrings[5186] ?? StringPool.DecodeAndCache(5186, 0, 0);
	}

	public static string aOp()
	{
		return StringPool.CachedStrings[5187] ?? StringPool.DecodeAndCache(5187, 0, 0);
	}

	public static string aOu()
	{
		return StringPool.CachedStrings[5188] ?? StringPool.DecodeAndCache(5188, 0, 0);
	}

	public static string aOv()
	{
		return StringPool.CachedStrings[5189] ?? StringPool.DecodeAndCache(5189, 0, 0);
	}

	public static string aOw()
	{
		return StringPool.CachedStrings[5190] ?? StringPool.DecodeAndCache(5190, 0, 0);
	}

	public static string aOx()
	{
		return StringPool.CachedStrings[5191] ?? StringPool.DecodeAndCache(5191, 0, 0);
	}

	public static string aOy()
	{
		return StringPool.CachedStrings[5192] ?? StringPool.DecodeAndCache(5192, 0, 0);
	}

	public static string aPA()
	{
		return StringPool.CachedStrings[5193] ?? StringPool.DecodeAndCache(5193, 0, 0);
	}

	public static string aPB()
	{
		return StringPool.CachedStrings[5194] ?? StringPool.DecodeAndCache(5194, 0, 0);
	}

	public static string aPC()
	{
		return StringPool.CachedStrings[5195] ?? StringPool.DecodeAndCache(5195, 0, 0);
	}

	public static string aPD()
	{
		return StringPool.CachedStrings[5196] ?? StringPool.DecodeAndCache(5196, 0, 0);
	}

	public static string aPE()
	{
		return StringPool.CachedStrings[5197] ?? StringPool.DecodeAndCache(5197, 0, 0);
	}

	public static string aPF()
	{
		return StringPool.CachedStrings[5198] ?? StringPool.DecodeAndCache(5198, 0, 0);
	}

	public static string aPG()
	{
		return StringPool.CachedStrings[5199] ?? StringPool.DecodeAndCache(5199, 0, 0);
	}

	public static string aPH()
	{
		return StringPool.CachedStrings[5200] ?? StringPool.DecodeAndCache(5200, 0, 0);
	}

	public static string aPI()
	{
		return StringPool.CachedStrings[5201] ?? StringPool.DecodeAndCache(5201, 0, 0);
	}

	public static string aPN()
	{
		return StringPool.CachedStrings[5202] ?? StringPool.DecodeAndCache(5202, 0, 0);
	}

	public static string aPa()
	{
		return StringPool.CachedStrings[5203] ?? StringPool.DecodeAndCache(5203, 0, 0);
	}

	public static string aPb()
	{
		return StringPool.CachedStrings[5204] ?? StringPool.DecodeAndCache(5204, 0, 0);
	}

	public static string aPc()
	{
		return StringPool.CachedStrings[5205] ?? StringPool.DecodeAndCache(5205, 0, 0);
	}

	public static string aPd()
	{
		return StringPool.CachedStrings[5206] ?? StringPool.DecodeAndCache(5206, 0, 0);
	}

	public static string aPe()
	{
		return StringPool.CachedStrings[5207] ?? StringPool.DecodeAndCache(5207, 0, 0);
	}

	public static string aPf()
	{
		return StringPool.CachedStrings[5208] ?? StringPool.DecodeAndCache(5208, 0, 0);
	}

	public static string aPg()
	{
		return StringPool.CachedStrings[5209] ?? StringPool.DecodeAndCache(5209, 0, 0);
	}

	public static string aPh()
	{
		return StringPool.CachedStrings[5210] ?? StringPool.DecodeAndCache(5210, 0, 0);
	}

	public static string aPi()
	{
		return StringPool.CachedStrings[5211] ?? StringPool.DecodeAndCache(5211, 0, 0);
	}

	public static string aPn()
	{
		return StringPool.CachedStrings[5212] ?? StringPool.DecodeAndCache(5212, 0, 0);
	}

	public static string aQA()
	{
		return StringPool.CachedStrings[5213] ?? StringPool.DecodeAndCache(5213, 0, 0);
	}

	public static string aQB()
	{
		return StringPool.CachedStrings[5214] ?? StringPool.DecodeAndCache(5214, 0, 0);
	}

	public static string aQC()
	{
		return StringPool.CachedStrings[5215] ?? StringPool.DecodeAndCache(5215, 0, 0);
	}

	public static string aQD()
	{
		return StringPool.CachedStrings[5216] ?? StringPool.DecodeAndCache(5216, 0, 0);
	}

	public static string aQM()
	{
		return StringPool.CachedStrings[5217] ?? StringPool.DecodeAndCache(5217, 0, 0);
	}

	public static string aQN()
	{
		return StringPool.CachedStrings[5218] ?? StringPool.DecodeAndCache(5218, 0, 0);
	}

	public static string aQO()
	{
		return StringPool.CachedStrings[5219] ?? StringPool.DecodeAndCache(5219, 0, 0);
	}

	public static string aQP()
	{
		return StringPool.CachedStrings[5220] ?? StringPool.DecodeAndCache(5220, 0, 0);
	}

	public static string aQQ()
	{
		return StringPool.CachedStrings[5221] ?? StringPool.DecodeAndCache(5221, 0, 0);
	}

	public static string aQR()
	{
		return StringPool.CachedStrings[5222] ?? StringPool.DecodeAndCache(5222, 0, 0);
	}

	public static string aQS()
	{
		return StringPool.CachedStrings[5223] ?? StringPool.DecodeAndCache(5223, 0, 0);
	}

	public static string aQa()
	{
		return StringPool.CachedStrings[5224] ?? StringPool.DecodeAndCache(5224, 0, 0);
	}

	public static string aQb()
	{
		return StringPool.CachedStrings[5225] ?? StringPool.DecodeAndCache(5225, 0, 0);
	}

	public static string aQc()
	{
		return StringPool.CachedStrings[5226] ?? StringPool.DecodeAndCache(5226, 0, 0);
	}

	public static string aQd()
	{
		return StringPool.CachedStrings[5227] ?? StringPool.DecodeAndCache(5227, 0, 0);
	}

	public static string aQl()
	{
		return StringPool.CachedStrings[5228] ?? StringPool.DecodeAndCache(5228, 0, 0);
	}

	public static string aQn()
	{
		return StringPool.CachedStrings[5229] ?? StringPool.DecodeAndCache(5229, 0, 0);
	}

	public static string aQo()
	{
		return StringPool.CachedStrings[5230] ?? StringPool.DecodeAndCache(5230, 0, 0);
	}

	public static string aQp()
	{
		return StringPool.CachedStrings[5231] ?? StringPool.DecodeAndCache(5231, 0, 0);
	}

	public static string aQr()
	{
		return StringPool.CachedStrings[5232] ?? StringPool.DecodeAndCache(5232, 0, 0);
	}

	public static string aQs()
	{
		return StringPool.CachedStrings[5233] ?? StringPool.DecodeAndCache(5233, 0, 0);
	}

	public static string aSC()
	{
		return StringPool.CachedStrings[5234] ?? StringPool.DecodeAndCache(5234, 0, 0);
	}

	public static string aSX()
	{
		return StringPool.CachedStrings[5235] ?? StringPool.DecodeAndCache(5235, 0, 0);
	}

	public static string aSx()
	{
		return StringPool.CachedStrings[5236] ?? StringPool.DecodeAndCache(5236, 0, 0);
	}

	public static string aaM()
	{
		return StringPool.CachedStrings[5237] ?? StringPool.DecodeAndCache(5237, 0, 0);
	}

	public static string aaN()
	{
		return StringPool.CachedStrings[5238] ?? StringPool.DecodeAndCache(5238, 0, 0);
	}

	public static string aaO()
	{
		return StringPool.CachedStrings[5239] ?? StringPool.DecodeAndCache(5239, 0, 0);
	}

	public static string aaP()
	{
		return StringPool.CachedStrings[5240] ?? StringPool.DecodeAndCache(5240, 0, 0);
	}

	public static string aaQ()
	{
		return StringPool.CachedStrings[5241] ?? StringPool.DecodeAndCache(5241, 0, 0);
	}

	public static string aaR()
	{
		return StringPool.CachedStrings[5242] ?? StringPool.DecodeAndCache(5242, 0, 0);
	}

	public static string aaS()
	{
		return StringPool.CachedStrings[5243] ?? StringPool.DecodeAndCache(5243, 0, 0);
	}

	public static string aaT()
	{
		return StringPool.CachedStrings[5244] ?? StringPool.DecodeAndCache(5244, 0, 0);
	}

	public static string aaU()
	{
		return StringPool.CachedStrings[5245] ?? StringPool.DecodeAndCache(5245, 0, 0);
	}

	public static string aaV()
	{
		return StringPool.CachedStrings[5246] ?? StringPool.DecodeAndCache(5246, 0, 0);
	}

	public static string aaW()
	{
		return StringPool.CachedStrings[5247] ?? StringPool.DecodeAndCache(5247, 0, 0);
	}

	public static string aaX()
	{
		return StringPool.CachedStrings[5248] ?? StringPool.DecodeAndCache(5248, 0, 0);
	}

	public static string aaY()
	{
		return StringPool.CachedStrings[5249] ?? StringPool.DecodeAndCache(5249, 0, 0);
	}

	public static string aak()
	{
		return StringPool.CachedStrings[5250] ?? StringPool.DecodeAndCache(5250, 0, 0);
	}

	public static string aam()
	{
		return StringPool.CachedStrings[5251] ?? StringPool.DecodeAndCache(5251, 0, 0);
	}

	public static string aan()
	{
		return StringPool.CachedStrings[5252] ?? StringPool.DecodeAndCache(5252, 0, 0);
	}

	public static string aao()
	{
		return StringPool.CachedStrings[5253] ?? StringPool.DecodeAndCache(5253, 0, 0);
	}

	public static string aap()
	{
		return StringPool.CachedStrings[5254] ?? StringPool.DecodeAndCache(5254, 0, 0);
	}

	public static string aaq()
	{
		return StringPool.CachedStrings[5255] ?? StringPool.DecodeAndCache(5255, 0, 0);
	}

	public static string aar()
	{
		return StringPool.CachedStrings[5256] ?? StringPool.DecodeAndCache(5256, 0, 0);
	}

	public static string aas()
	{
		return StringPool.CachedStrings[5257] ?? StringPool.DecodeAndCache(5257, 0, 0);
	}

	public static string aat()
	{
		return StringPool.CachedStrings[5258] ?? StringPool.DecodeAndCache(5258, 0, 0);
	}

	public static string aau()
	{
		return StringPool.CachedStrings[5259] ?? StringPool.DecodeAndCache(5259, 0, 0);
	}

	public static string aav()
	{
		return StringPool.CachedStrings[5260] ?? StringPool.DecodeAndCache(5260, 0, 0);
	}

	public static string aaw()
	{
		return StringPool.CachedStrings[5261] ?? StringPool.DecodeAndCache(5261, 0, 0);
	}

	public static string aax()
	{
		return StringPool.CachedStrings[5262] ?? StringPool.DecodeAndCache(5262, 0, 0);
	}

	public static string aay()
	{
		return StringPool.CachedStrings[5263] ?? StringPool.DecodeAndCache(5263, 0, 0);
	}

	public static string acC()
	{
		return StringPool.CachedStrings[5264] ?? StringPool.DecodeAndCache(5264, 0, 0);
	}

	public static string acG()
	{
		return StringPool.CachedStrings[5265] ?? StringPool.DecodeAndCache(5265, 0, 0);
	}

	public static string acI()
	{
		return StringPool.CachedStrings[5266] ?? StringPool.DecodeAndCache(5266, 0, 0);
	}

	public static string acJ()
	{
		return StringPool.CachedStrings[5267] ?? StringPool.DecodeAndCache(5267, 0, 0);
	}

	public static string acX()
	{
		return StringPool.CachedStrings[5268] ?? StringPool.DecodeAndCache(5268, 0, 0);
	}

	public static string acg()
	{
		return StringPool.CachedStrings[5269] ?? StringPool.DecodeAndCache(5269, 0, 0);
	}

	public static string ach()
	{
		return StringPool.CachedStrings[5270] ?? StringPool.DecodeAndCache(5270, 0, 0);
	}

	public static string aci()
	{
		return StringPool.CachedStrings[5271] ?? StringPool.DecodeAndCache(5271, 0, 0);
	}

	public static string adA()
	{
		return StringPool.CachedStrings[5272] ?? StringPool.DecodeAndCache(5272, 0, 0);
	}

	public static string aeH()
	{
		return StringPool.CachedStrings[5273] ?? StringPool.DecodeAndCache(5273, 0, 0);
	}

	public static string aeI()
	{
		return StringPool.CachedStrings[5274] ?? StringPool.DecodeAndCache(5274, 0, 0);
	}

	public static string aeJ()
	{
		return StringPool.CachedStrings[5275] ?? StringPool.DecodeAndCache(5275, 0, 0);
	}

	public static string aeK()
	{
		return StringPool.CachedStrings[5276] ?? StringPool.DecodeAndCache(5276, 0, 0);
	}

	public static string aeL()
	{
		return StringPool.CachedStrings[5277] ?? StringPool.DecodeAndCache(5277, 0, 0);
	}

	public static string aeM()
	{
		return StringPool.CachedStrings[5278] ?? StringPool.DecodeAndCache(5278, 0, 0);
	}

	public static string aeN()
	{
		return StringPool.CachedStrings[5279] ?? StringPool.DecodeAndCache(5279, 0, 0);
	}

	public static string aeO()
	{
		return StringPool.CachedStrings[5280] ?? StringPool.DecodeAndCache(5280, 0, 0);
	}

	public static string aeP()
	{
		return StringPool.CachedStrings[5281] ?? StringPool.DecodeAndCache(5281, 0, 0);
	}

	public static string aeQ()
	{
		return StringPool.CachedStrings[5282] ?? StringPool.DecodeAndCache(5282, 0, 0);
	}

	public static string aeR()
	{
		return StringPool.CachedStrings[5283] ?? StringPool.DecodeAndCache(5283, 0, 0);
	}

	public static string aeg()
	{
		return StringPool.CachedStrings[5284] ?? StringPool.DecodeAndCache(5284, 0, 0);
	}

	public static string aeh()
	{
		return StringPool.CachedStrings[5285] ?? StringPool.DecodeAndCache(5285, 0, 0);
	}

	public static string aei()
	{
		return StringPool.CachedStrings[5286] ?? StringPool.DecodeAndCache(5286, 0, 0);
	}

	public static string aej()
	{
		return StringPool.CachedStrings[5287] ?? StringPool.DecodeAndCache(5287, 0, 0);
	}

	public static string aek()
	{
		return StringPool.CachedStrings[5288] ?? StringPool.DecodeAndCache(5288, 0, 0);
	}

	public static string ael()
	{
		return StringPool.CachedStrings[5289] ?? StringPool.DecodeAndCache(5289, 0, 0);
	}

	public static string aem()
	{
		return StringPool.CachedStrings[5290] ?? StringPool.DecodeAndCache(5290, 0, 0);
	}

	public static string aen()
	{
		return StringPool.CachedStrings[5291] ?? StringPool.DecodeAndCache(5291, 0, 0);
	}

	public static string aeo()
	{
		return StringPool.CachedStrings[5292] ?? StringPool.DecodeAndCache(5292, 0, 0);
	}

	public static string aep()
	{
		return StringPool.CachedStrings[5293] ?? StringPool.DecodeAndCache(5293, 0, 0);
	}

	public static string aeq()
	{
		return StringPool.CachedStrings[5294] ?? StringPool.DecodeAndCache(5294, 0, 0);
	}

	public static string aew()
	{
		return StringPool.CachedStrings[5295] ?? StringPool.DecodeAndCache(5295, 0, 0);
	}

	public static string afH()
	{
		return StringPool.CachedStrings[5296] ?? StringPool.DecodeAndCache(5296, 0, 0);
	}

	public static string afI()
	{
		return StringPool.CachedStrings[5297] ?? StringPool.DecodeAndCache(5297, 0, 0);
	}

	public static string afh()
	{
		return StringPool.CachedStrings[5298] ?? StringPool.DecodeAndCache(5298, 0, 0);
	}

	public static string afi()
	{
		return StringPool.CachedStrings[5299] ?? StringPool.DecodeAndCache(5299, 0, 0);
	}

	public static string agA()
	{
		return StringPool.CachedStrings[5300] ?? StringPool.DecodeAndCache(5300, 0, 0);
	}

	public static string agD()
	{
		return StringPool.CachedStrings[5301] ?? StringPool.DecodeAndCache(5301, 0, 0);
	}

	public static string aga()
	{
		return StringPool.CachedStrings[5302] ?? StringPool.DecodeAndCache(5302, 0, 0);
	}

	public static string agc()
	{
		return StringPool.CachedStrings[5303] ?? StringPool.DecodeAndCache(5303, 0, 0);
	}

	public static string agh()
	{
		return StringPool.CachedStrings[5304] ?? StringPool.DecodeAndCache(5304, 0, 0);
	}

	public static string agt()
	{
		return StringPool.CachedStrings[5305] ?? StringPool.DecodeAndCache(5305, 0, 0);
	}

	public static string aiG()
	{
		return StringPool.CachedStrings[5306] ?? StringPool.DecodeAndCache(5306, 0, 0);
	}

	public static string aiU()
	{
		return StringPool.CachedStrings[5307] ?? StringPool.DecodeAndCache(5307, 0, 0);
	}

	public static string aiV()
	{
		return StringPool.CachedStrings[5308] ?? StringPool.DecodeAndCache(5308, 0, 0);
	}

	public static string aiW()
	{
		return StringPool.CachedStrings[5309] ?? StringPool.DecodeAndCache(5309, 0, 0);
	}

	public static string aiX()
	{
		return StringPool.CachedStrings[5310] ?? StringPool.DecodeAndCache(5310, 0, 0);
	}

	public static string aiY()
	{
		return StringPool.CachedStrings[5311] ?? StringPool.DecodeAndCache(5311, 0, 0);
	}

	public static string aiZ()
	{
		return StringPool.CachedStrings[5312] ?? StringPool.DecodeAndCache(5312, 0, 0);
	}

	public static string aiu()
	{
		return StringPool.CachedStrings[5313] ?? StringPool.DecodeAndCache(5313, 0, 0);
	}

	public static string aiv()
	{
		return StringPool.CachedStrings[5314] ?? StringPool.DecodeAndCache(5314, 0, 0);
	}

	public static string aiw()
	{
		return StringPool.CachedStrings[5315] ?? StringPool.DecodeAndCache(5315, 0, 0);
	}

	public static string aix()
	{
		return StringPool.CachedStrings[5316] ?? StringPool.DecodeAndCache(5316, 0, 0);
	}

	public static string aiy()
	{
		return StringPool.CachedStrings[5317] ?? StringPool.DecodeAndCache(5317, 0, 0);
	}

	public static string aiz()
	{
		return StringPool.CachedStrings[5318] ?? StringPool.DecodeAndCache(5318, 0, 0);
	}

	public static string ajA()
	{
		return StringPool.CachedStrings[5319] ?? StringPool.DecodeAndCache(5319, 0, 0);
	}

	public static string ajB()
	{
		return StringPool.CachedStrings[5320] ?? StringPool.DecodeAndCache(5320, 0, 0);
	}

	public static string ajC()
	{
		return StringPool.CachedStrings[5321] ?? StringPool.DecodeAndCache(5321, 0, 0);
	}

	public static string ajD()
	{
		return StringPool.CachedStrings[5322] ?? StringPool.DecodeAndCache(5322, 0, 0);
	}

	public static string ajE()
	{
		return StringPool.CachedStrings[5323] ?? StringPool.DecodeAndCache(5323, 0, 0);
	}

	public static string ajF()
	{
		return StringPool.CachedStrings[5324] ?? StringPool.DecodeAndCache(5324, 0, 0);
	}

	public static string ajG()
	{
		return StringPool.CachedStrings[5325] ?? StringPool.DecodeAndCache(5325, 0, 0);
	}

	public static string ajH()
	{
		return StringPool.CachedStrings[5326] ?? StringPool.DecodeAndCache(5326, 0, 0);
	}

	public static string ajI()
	{
		return StringPool.CachedStrings[5327] ?? StringPool.DecodeAndCache(5327, 0, 0);
	}

	public static string ajJ()
	{
		return StringPool.CachedStrings[5328] ?? StringPool.DecodeAndCache(5328, 0, 0);
	}

	public static string ajQ()
	{
		return StringPool.CachedStrings[5329] ?? StringPool.DecodeAndCache(5329, 0, 0);
	}

	public static string aja()
	{
		return StringPool.CachedStrings[5330] ?? StringPool.DecodeAndCache(5330, 0, 0);
	}

	public static string ajb()
	{
		return StringPool.CachedStrings[5331] ?? StringPool.DecodeAndCache(5331, 0, 0);
	}

	public static string ajc()
	{
		return StringPool.CachedStrings[5332] ?? StringPool.DecodeAndCache(5332, 0, 0);
	}

	public static string aje()
	{
		return StringPool.CachedStrings[5333] ?? StringPool.DecodeAndCache(5333, 0, 0);
	}

	public static string ajf()
	{
		return StringPool.CachedStrings[5334] ?? StringPool.DecodeAndCache(5334, 0, 0);
	}

	public static string ajg()
	{
		return StringPool.CachedStrings[5335] ?? StringPool.DecodeAndCache(5335, 0, 0);
	}

	public static string ajh()
	{
		return StringPool.CachedStrings[5336] ?? StringPool.DecodeAndCache(5336, 0, 0);
	}

	public static string aji()
	{
		return StringPool.CachedStrings[5337] ?? StringPool.DecodeAndCache(5337, 0, 0);
	}

	public static string ajj()
	{
		return StringPool.CachedStrings[5338] ?? StringPool.DecodeAndCache(5338, 0, 0);
	}

	public static string akB()
	{
		return StringPool.CachedStrings[5339] ?? StringPool.DecodeAndCache(5339, 0, 0);
	}

	public static string akC()
	{
		return StringPool.CachedStrings[5340] ?? StringPool.DecodeAndCache(5340, 0, 0);
	}

	public static string akD()
	{
		return StringPool.CachedStrings[5341] ?? StringPool.DecodeAndCache(5341, 0, 0);
	}

	public static string akE()
	{
		return StringPool.CachedStrings[5342] ?? StringPool.DecodeAndCache(5342, 0, 0);
	}

	public static string akL()
	{
		return StringPool.CachedStrings[5343] ?? StringPool.DecodeAndCache(5343, 0, 0);
	}

	public static string akM()
	{
		return StringPool.CachedStrings[5344] ?? StringPool.DecodeAndCache(5344, 0, 0);
	}

	public static string akN()
	{
		return StringPool.CachedStrings[5345] ?? StringPool.DecodeAndCache(5345, 0, 0);
	}

	public static string akO()
	{
		return StringPool.CachedStrings[5346] ?? StringPool.DecodeAndCache(5346, 0, 0);
	}

	public static string akP()
	{
		return StringPool.CachedStrings[5347] ?? StringPool.DecodeAndCache(5347, 0, 0);
	}

	public static string akQ()
	{
		return StringPool.CachedStrings[5348] ?? StringPool.DecodeAndCache(5348, 0, 0);
	}

	public static string akb()
	{
		return StringPool.CachedStrings[5349] ?? StringPool.DecodeAndCache(5349, 0, 0);
	}

	public static string akc()
	{
		return StringPool.CachedStrings[5350] ?? StringPool.DecodeAndCache(5350, 0, 0);
	}

	public static string akd()
	{
		return StringPool.CachedStrings[5351] ?? StringPool.DecodeAndCache(5351, 0, 0);
	}

	public static string ake()
	{
		return StringPool.CachedStrings[5352] ?? StringPool.DecodeAndCache(5352, 0, 0);
	}

	public static string akf()
	{
		return StringPool.CachedStrings[5353] ?? StringPool.DecodeAndCache(5353, 0, 0);
	}

	public static string akg()
	{
		return StringPool.CachedStrings[5354] ?? StringPool.DecodeAndCache(5354, 0, 0);
	}

	public static string akl()
	{
		return StringPool.CachedStrings[5355] ?? StringPool.DecodeAndCache(5355, 0, 0);
	}

	public static string ako()
	{
		return StringPool.CachedStrings[5356] ?? StringPool.DecodeAndCache(5356, 0, 0);
	}

	public static string akp()
	{
		return StringPool.CachedStrings[5357] ?? StringPool.DecodeAndCache(5357, 0, 0);
	}

	public static string aks()
	{
		return StringPool.CachedStrings[5358] ?? StringPool.DecodeAndCache(5358, 0, 0);
	}

	public static string akv()
	{
		return StringPool.CachedStrings[5359] ?? StringPool.DecodeAndCache(5359, 0, 0);
	}

	public static string alR()
	{
		return StringPool.CachedStrings[5360] ?? StringPool.DecodeAndCache(5360, 0, 0);
	}

	public static string alS()
	{
		return StringPool.CachedStrings[5361] ?? StringPool.DecodeAndCache(5361, 0, 0);
	}

	public static string alT()
	{
		return StringPool.CachedStrings[5362] ?? StringPool.DecodeAndCache(5362, 0, 0);
	}

	public static string alU()
	{
		return StringPool.CachedStrings[5363] ?? StringPool.DecodeAndCache(5363, 0, 0);
	}

	public static string alV()
	{
		return StringPool.CachedStrings[5364] ?? StringPool.DecodeAndCache(5364, 0, 0);
	}

	public static string alW()
	{
		return StringPool.CachedStrings[5365] ?? StringPool.DecodeAndCache(5365, 0, 0);
	}

	public static string alX()
	{
		return StringPool.CachedStrings[5366] ?? StringPool.DecodeAndCache(5366, 0, 0);
	}

	public static string alY()
	{
		return StringPool.CachedStrings[5367] ?? StringPool.DecodeAndCache(5367, 0, 0);
	}

	public static string alZ()
	{
		return StringPool.CachedStrings[5368] ?? StringPool.DecodeAndCache(5368, 0, 0);
	}

	public static string alb()
	{
		return StringPool.CachedStrings[5369] ?? StringPool.DecodeAndCache(5369, 0, 0);
	}

	public static string alr()
	{
		return StringPool.CachedStrings[5370] ?? StringPool.DecodeAndCache(5370, 0, 0);
	}

	public static string als()
	{
		return StringPool.CachedStrings[5371] ?? StringPool.DecodeAndCache(5371, 0, 0);
	}

	public static string alt()
	{
		return StringPool.CachedStrings[5372] ?? StringPool.DecodeAndCache(5372, 0, 0);
	}

	public static string alu()
	{
		return StringPool.CachedStrings[5373] ?? StringPool.DecodeAndCache(5373, 0, 0);
	}

	public static string alv()
	{
		return StringPool.CachedStrings[5374] ?? StringPool.DecodeAndCache(5374, 0, 0);
	}

	public static string alw()
	{
		return StringPool.CachedStrings[5375] ?? StringPool.DecodeAndCache(5375, 0, 0);
	}

	public static string alx()
	{
		return StringPool.CachedStrings[5376] ?? StringPool.DecodeAndCache(5376, 0, 0);
	}

	public static string aly()
	{
		return StringPool.CachedStrings[5377] ?? StringPool.DecodeAndCache(5377, 0, 0);
	}

	public static string alz()
	{
		return StringPool.CachedStrings[5378] ?? StringPool.DecodeAndCache(5378, 0, 0);
	}

	public static string amP()
	{
		return StringPool.CachedStrings[5379] ?? StringPool.DecodeAndCache(5379, 0, 0);
	}

	public static string amR()
	{
		return StringPool.CachedStrings[5380] ?? StringPool.DecodeAndCache(5380, 0, 0);
	}

	public static string amS()
	{
		return StringPool.CachedStrings[5381] ?? StringPool.DecodeAndCache(5381, 0, 0);
	}

	public static string amT()
	{
		return StringPool.CachedStrings[5382] ?? StringPool.DecodeAndCache(5382, 0, 0);
	}

	public static string amU()
	{
		return StringPool.CachedStrings[5383] ?? StringPool.DecodeAndCache(5383, 0, 0);
	}

	public static string amZ()
	{
		return StringPool.CachedStrings[5384] ?? StringPool.DecodeAndCache(5384, 0, 0);
	}

	public static string amo()
	{
		return StringPool.CachedStrings[5385] ?? StringPool.DecodeAndCache(5385, 0, 0);
	}

	public static string amq()
	{
		return StringPool.CachedStrings[5386] ?? StringPool.DecodeAndCache(5386, 0, 0);
	}

	public static string amr()
	{
		return StringPool.CachedStrings[5387] ?? StringPool.DecodeAndCache(5387, 0, 0);
	}

	public static string ams()
	{
		return StringPool.CachedStrings[5388] ?? StringPool.DecodeAndCache(5388, 0, 0);
	}

	public static string amt()
	{
		return StringPool.CachedStrings[5389] ?? StringPool.DecodeAndCache(5389, 0, 0);
	}

	public static string amu()
	{
		return StringPool.CachedStrings[5390] ?? StringPool.DecodeAndCache(5390, 0, 0);
	}

	public static string amw()
	{
		return StringPool.CachedStrings[5391] ?? StringPool.DecodeAndCache(5391, 0, 0);
	}

	public static string amx()
	{
		return StringPool.CachedStrings[5392] ?? StringPool.DecodeAndCache(5392, 0, 0);
	}

	public static string amy()
	{
		return StringPool.CachedStrings[5393] ?? StringPool.DecodeAndCache(5393, 0, 0);
	}

	public static string amz()
	{
		return StringPool.CachedStrings[5394] ?? StringPool.DecodeAndCache(5394, 0, 0);
	}

	public static string anE()
	{
		return StringPool.CachedStrings[5395] ?? StringPool.DecodeAndCache(5395, 0, 0);
	}

	public static string anK()
	{
		return StringPool.CachedStrings[5396] ?? StringPool.DecodeAndCache(5396, 0, 0);
	}

	public static string anL()
	{
		return StringPool.CachedStrings[5397] ?? StringPool.DecodeAndCache(5397, 0, 0);
	}

	public static string anM()
	{
		return StringPool.CachedStrings[5398] ?? StringPool.DecodeAndCache(5398, 0, 0);
	}

	public static string anO()
	{
		return StringPool.CachedStrings[5399] ?? StringPool.DecodeAndCache(5399, 0, 0);
	}

	public static string anQ()
	{
		return StringPool.CachedStrings[5400] ?? StringPool.DecodeAndCache(5400, 0, 0);
	}

	public static string anS()
	{
		return StringPool.CachedStrings[5401] ?? StringPool.DecodeAndCache(5401, 0, 0);
	}

	public static string anT()
	{
		return StringPool.CachedStrings[5402] ?? StringPool.DecodeAndCache(5402, 0, 0);
	}

	public static string anY()
	{
		return StringPool.CachedStrings[5403] ?? StringPool.DecodeAndCache(5403, 0, 0);
	}

	public static string anZ()
	{
		return StringPool.CachedStrings[5404] ?? StringPool.DecodeAndCache(5404, 0, 0);
	}

	public static string ane()
	{
		return StringPool.CachedStrings[5405] ?? StringPool.DecodeAndCache(5405, 0, 0);
	}

	public static string anj()
	{
		return StringPool.CachedStrings[5406] ?? StringPool.DecodeAndCache(5406, 0, 0);
	}

	public static string ank()
	{
		return StringPool.CachedStrings[5407] ?? StringPool.DecodeAndCache(5407, 0, 0);
	}

	public static string anl()
	{
		return StringPool.CachedStrings[5408] ?? StringPool.DecodeAndCache(5408, 0, 0);
	}

	public static string anm()
	{
		return StringPool.CachedStrings[5409] ?? StringPool.DecodeAndCache(5409, 0, 0);
	}

	public static string ano()
	{
		return StringPool.CachedStrings[5410] ?? StringPool.DecodeAndCache(5410, 0, 0);
	}

	public static string anq()
	{
		return StringPool.CachedStrings[5411] ?? StringPool.DecodeAndCache(5411, 0, 0);
	}

	public static string anr()
	{
		return StringPool.CachedStrings[5412] ?? StringPool.DecodeAndCache(5412, 0, 0);
	}

	public static string ans()
	{
		return StringPool.CachedStrings[5413] ?? StringPool.DecodeAndCache(5413, 0, 0);
	}

	public static string ant()
	{
		return StringPool.CachedStrings[5414] ?? StringPool.DecodeAndCache(5414, 0, 0);
	}

	public static string anx()
	{
		return StringPool.CachedStrings[5415] ?? StringPool.DecodeAndCache(5415, 0, 0);
	}

	public static string any()
	{
		return StringPool.CachedStrings[5416] ?? StringPool.DecodeAndCache(5416, 0, 0);
	}

	public static string anz()
	{
		return StringPool.CachedStrings[5417] ?? StringPool.DecodeAndCache(5417, 0, 0);
	}

	public static string aoA()
	{
		return StringPool.CachedStrings[5418] ?? StringPool.DecodeAndCache(5418, 0, 0);
	}

	public static string aoF()
	{
		return StringPool.CachedStrings[5419] ?? StringPool.DecodeAndCache(5419, 0, 0);
	}

	public static string aoO()
	{
		return StringPool.CachedStrings[5420] ?? StringPool.DecodeAndCache(5420, 0, 0);
	}

	public static string aoP()
	{
		return StringPool.CachedStrings[5421] ?? StringPool.DecodeAndCache(5421, 0, 0);
	}

	public static string aoQ()
	{
		return StringPool.CachedStrings[5422] ?? StringPool.DecodeAndCache(5422, 0, 0);
	}

	public static string aoR()
	{
		return StringPool.CachedStrings[5423] ?? StringPool.DecodeAndCache(5423, 0, 0);
	}

	public static string aoS()
	{
		return StringPool.CachedStrings[5424] ?? StringPool.DecodeAndCache(5424, 0, 0);
	}

	public static string aoZ()
	{
		return StringPool.CachedStrings[5425] ?? StringPool.DecodeAndCache(5425, 0, 0);
	}

	public static string aoa()
	{
		return StringPool.CachedStrings[5426] ?? StringPool.DecodeAndCache(5426, 0, 0);
	}

	public static string aob()
	{
		return StringPool.CachedStrings[5427] ?? StringPool.DecodeAndCache(5427, 0, 0);
	}

	public static string aon()
	{
		return StringPool.CachedStrings[5428] ?? StringPool.DecodeAndCache(5428, 0, 0);
	}

	public static string aoo()
	{
		return StringPool.CachedStrings[5429] ?? StringPool.DecodeAndCache(5429, 0, 0);
	}

	public static string aop()
	{
		return StringPool.CachedStrings[5430] ?? StringPool.DecodeAndCache(5430, 0, 0);
	}

	public static string aoq()
	{
		return StringPool.CachedStrings[5431] ?? StringPool.DecodeAndCache(5431, 0, 0);
	}

	public static string aor()
	{
		return StringPool.CachedStrings[5432] ?? StringPool.DecodeAndCache(5432, 0, 0);
	}

	public static string aos()
	{
		return StringPool.CachedStrings[5433] ?? StringPool.DecodeAndCache(5433, 0, 0);
	}

	public static string aoz()
	{
		return StringPool.CachedStrings[5434] ?? StringPool.DecodeAndCache(5434, 0, 0);
	}

	public static string apC()
	{
		return StringPool.CachedStrings[5435] ?? StringPool.DecodeAndCache(5435, 0, 0);
	}

	public static string apD()
	{
		return StringPool.CachedStrings[5436] ?? StringPool.DecodeAndCache(5436, 0, 0);
	}

	public static string apE()
	{
		return StringPool.CachedStrings[5437] ?? StringPool.DecodeAndCache(5437, 0, 0);
	}

	public static string apF()
	{
		return StringPool.CachedStrings[5438] ?? StringPool.DecodeAndCache(5438, 0, 0);
	}

	public static string apO()
	{
		return StringPool.CachedStrings[5439] ?? StringPool.DecodeAndCache(5439, 0, 0);
	}

	public static string apP()
	{
		return StringPool.CachedStrings[5440] ?? StringPool.DecodeAndCache(5440, 0, 0);
	}

	public static string apQ()
	{
		return StringPool.CachedStrings[5441] ?? StringPool.DecodeAndCache(5441, 0, 0);
	}

	public static string apV()
	{
		return StringPool.CachedStrings[5442] ?? StringPool.DecodeAndCache(5442, 0, 0);
	}

	public static string apW()
	{
		return StringPool.CachedStrings[5443] ?? StringPool.DecodeAndCache(5443, 0, 0);
	}

	public static string apX()
	{
		return StringPool.CachedStrings[5444] ?? StringPool.DecodeAndCache(5444, 0, 0);
	}

	public static string apY()
	{
		return StringPool.CachedStrings[5445] ?? StringPool.DecodeAndCache(5445, 0, 0);
	}

	public static string apZ()
	{
		return StringPool.CachedStrings[5446] ?? StringPool.DecodeAndCache(5446, 0, 0);
	}

	public static string apb()
	{
		return StringPool.CachedStrings[5447] ?? StringPool.DecodeAndCache(5447, 0, 0);
	}

	public static string apc()
	{
		return StringPool.CachedStrings[5448] ?? StringPool.DecodeAndCache(5448, 0, 0);
	}

	public static string apd()
	{
		return StringPool.CachedStrings[5449] ?? StringPool.DecodeAndCache(5449, 0, 0);
	}

	public static string apf()
	{
		return StringPool.CachedStrings[5450] ?? StringPool.DecodeAndCache(5450, 0, 0);
	}

	public static string apo()
	{
		return StringPool.CachedStrings[5451] ?? StringPool.DecodeAndCache(5451, 0, 0);
	}

	public static string app()
	{
		return StringPool.CachedStrings[5452] ?? StringPool.DecodeAndCache(5452, 0, 0);
	}

	public static string apq()
	{
		return StringPool.CachedStrings[5453] ?? StringPool.DecodeAndCache(5453, 0, 0);
	}

	public static string apu()
	{
		return StringPool.CachedStrings[5454] ?? StringPool.DecodeAndCache(5454, 0, 0);
	}

	public static string apv()
	{
		return StringPool.CachedStrings[5455] ?? StringPool.DecodeAndCache(5455, 0, 0);
	}

	public static string apw()
	{
		return StringPool.CachedStrings[5456] ?? StringPool.DecodeAndCache(5456, 0, 0);
	}

	public static string apx()
	{
		return StringPool.CachedStrings[5457] ?? StringPool.DecodeAndCache(5457, 0, 0);
	}

	public static string apy()
	{
		return StringPool.CachedStrings[5458] ?? StringPool.DecodeAndCache(5458, 0, 0);
	}

	public static string apz()
	{
		return StringPool.CachedStrings[5459] ?? StringPool.DecodeAndCache(5459, 0, 0);
	}

	public static string aqB()
	{
		return StringPool.CachedStrings[5460] ?? StringPool.DecodeAndCache(5460, 0, 0);
	}

	public static string aqC()
	{
		return StringPool.CachedStrings[5461] ?? StringPool.DecodeAndCache(5461, 0, 0);
	}

	public static string aqD()
	{
		return StringPool.CachedStrings[5462] ?? StringPool.DecodeAndCache(5462, 0, 0);
	}

	public static string aqM()
	{
		return StringPool.CachedStrings[5463] ?? StringPool.DecodeAndCache(5463, 0, 0);
	}

	public static string aqN()
	{
		return StringPool.CachedStrings[5464] ?? StringPool.DecodeAndCache(5464, 0, 0);
	}

	public static string aqO()
	{
		return StringPool.CachedStrings[5465] ?? StringPool.DecodeAndCache(5465, 0, 0);
	}

	public static string aqP()
	{
		return StringPool.CachedStrings[5466] ?? StringPool.DecodeAndCache(5466, 0, 0);
	}

	public static string aqQ()
	{
		return StringPool.CachedStrings[5467] ?? StringPool.DecodeAndCache(5467, 0, 0);
	}

	public static string aqR()
	{
		return StringPool.CachedStrings[5468] ?? StringPool.DecodeAndCache(5468, 0, 0);
	}

	public static string aqS()
	{
		return StringPool.CachedStrings[5469] ?? StringPool.DecodeAndCache(5469, 0, 0);
	}

	public static string aqY()
	{
		return StringPool.CachedStrings[5470] ?? StringPool.DecodeAndCache(5470, 0, 0);
	}

	public static string aqa()
	{
		return StringPool.CachedStrings[5471] ?? StringPool.DecodeAndCache(5471, 0, 0);
	}

	public static string aqb()
	{
		return StringPool.CachedStrings[5472] ?? StringPool.DecodeAndCache(5472, 0, 0);
	}

	public static string aqc()
	{
		return StringPool.CachedStrings[5473] ?? StringPool.DecodeAndCache(5473, 0, 0);
	}

	public static string aqm()
	{
		return StringPool.CachedStrings[5474] ?? StringPool.DecodeAndCache(5474, 0, 0);
	}

	public static string aqn()
	{
		return StringPool.CachedStrings[5475] ?? StringPool.DecodeAndCache(5475, 0, 0);
	}

	public static string aqo()
	{
		return StringPool.CachedStrings[5476] ?? StringPool.DecodeAndCache(5476, 0, 0);
	}

	public static string aqp()
	{
		return StringPool.CachedStrings[5477] ?? StringPool.DecodeAndCache(5477, 0, 0);
	}

	public static string aqq()
	{
		return StringPool.CachedStrings[5478] ?? StringPool.DecodeAndCache(5478, 0, 0);
	}

	public static string aqr()
	{
		return StringPool.CachedStrings[5479] ?? StringPool.DecodeAndCache(5479, 0, 0);
	}

	public static string aqs()
	{
		return StringPool.CachedStrings[5480] ?? StringPool.DecodeAndCache(5480, 0, 0);
	}

	public static string arT()
	{
		return StringPool.CachedStrings[5481] ?? StringPool.DecodeAndCache(5481, 0, 0);
	}

	public static string arU()
	{
		return StringPool.CachedStrings[5482] ?? StringPool.DecodeAndCache(5482, 0, 0);
	}

	public static string arV()
	{
		return StringPool.CachedStrings[5483] ?? StringPool.DecodeAndCache(5483, 0, 0);
	}

	public static string arW()
	{
		return StringPool.CachedStrings[5484] ?? StringPool.DecodeAndCache(5484, 0, 0);
	}

	public static string arX()
	{
		return StringPool.CachedStrings[5485] ?? StringPool.DecodeAndCache(5485, 0, 0);
	}

	public static string arY()
	{
		return StringPool.CachedStrings[5486] ?? StringPool.DecodeAndCache(5486, 0, 0);
	}

	public static string arZ()
	{
		return StringPool.CachedStrings[5487] ?? StringPool.DecodeAndCache(5487, 0, 0);
	}

	public static string arl()
	{
		return StringPool.CachedStrings[5488] ?? StringPool.DecodeAndCache(5488, 0, 0);
	}

	public static string arr()
	{
		return StringPool.CachedStrings[5489] ?? StringPool.DecodeAndCache(5489, 0, 0);
	}

	public static string ars()
	{
		return StringPool.CachedStrings[5490] ?? StringPool.DecodeAndCache(5490, 0, 0);
	}

	public static string art()
	{
		return StringPool.CachedStrings[5491] ?? StringPool.DecodeAndCache(5491, 0, 0);
	}

	public static string aru()
	{
		return StringPool.CachedStrings[5492] ?? StringPool.DecodeAndCache(5492, 0, 0);
	}

	public static string arv()
	{
		return StringPool.CachedStrings[5493] ?? StringPool.DecodeAndCache(5493, 0, 0);
	}

	public static string arw()
	{
		return StringPool.CachedStrings[5494] ?? StringPool.DecodeAndCache(5494, 0, 0);
	}

	public static string arx()
	{
		return StringPool.CachedStrings[5495] ?? StringPool.DecodeAndCache(5495, 0, 0);
	}

	public static string ary()
	{
		return StringPool.CachedStrings[5496] ?? StringPool.DecodeAndCache(5496, 0, 0);
	}

	public static string arz()
	{
		return StringPool.CachedStrings[5497] ?? StringPool.DecodeAndCache(5497, 0, 0);
	}

	public static string fC()
	{
		return StringPool.CachedStrings[5498] ?? StringPool.DecodeAndCache(5498, 0, 0);
	}

	/// <summary>
	/// This single-letter accessor reads slot 5499 in the same way as the rest.
	/// </summary>
	public static string h()
	{
		return StringPool.CachedStrings[5499] ?? StringPool.DecodeAndCache(5499, 0, 0);
	}

	public static string hF()
	{
		return StringPool.CachedStrings[5500] ?? StringPool.DecodeAndCache(5500, 0, 0);
	}

	public static string hG()
	{
		return StringPool.CachedStrings[5501] ?? StringPool.DecodeAndCache(5501, 0, 0);
	}

	public static string hb()
	{
		return StringPool.CachedStrings[5502] ?? StringPool.DecodeAndCache(5502, 0, 0);
	}

	public static string he()
	{
		return StringPool.CachedStrings[5503] ?? StringPool.DecodeAndCache(5503, 0, 0);
	}

	public static string hf()
	{
		return StringPool.CachedStrings[5504] ?? StringPool.DecodeAndCache(5504, 0, 0);
	}

	public static string k()
	{
		return StringPool.CachedStrings[5505] ?? StringPool.DecodeAndCache(5505, 0, 0);
	}

	public static string mF()
	{
		return StringPool.CachedStrings[5506] ?? StringPool.DecodeAndCache(5506, 0, 0);
	}

	public static string mG()
	{
		return StringPool.CachedStrings[5507] ?? StringPool.DecodeAndCache(5507, 0, 0);
	}

	public static string mH()
	{
		return StringPool.CachedStrings[5508] ?? StringPool.DecodeAndCache(5508, 0, 0);
	}

	public static string mI()
	{
		return StringPool.CachedStrings[5509] ?? StringPool.DecodeAndCache(5509, 0, 0);
	}

	public static string mX()
	{
		return StringPool.CachedStrings[5510] ?? StringPool.DecodeAndCache(5510, 0, 0);
	}

	public static string mY()
	{
		return StringPool.CachedStrings[5511] ?? StringPool.DecodeAndCache(5511, 0, 0);
	}

	public static string mZ()
	{
		return StringPool.CachedStrings[5512] ?? StringPool.DecodeAndCache(5512, 0, 0);
	}

	public static string me()
	{
		return StringPool.CachedStrings[5513] ?? StringPool.DecodeAndCache(5513, 0, 0);
	}

	public static string mg()
	{
		return StringPool.CachedStrings[5514] ?? StringPool.DecodeAndCache(5514, 0, 0);
	}

	public static string mh()
	{
		return StringPool.CachedStrings[5515] ?? StringPool.DecodeAndCache(5515, 0, 0);
	}

	public static string mr()
	{
		return StringPool.CachedStrings[5516] ?? StringPool.DecodeAndCache(5516, 0, 0);
	}

	public static string mt()
	{
		return StringPool.CachedStrings[5517] ?? StringPool.DecodeAndCache(5517, 0, 0);
	}

	public static string mw()
	{
		return StringPool.CachedStrings[5518] ?? StringPool.DecodeAndCache(5518, 0, 0);
	}

	public static string mx()
	{
		return StringPool.CachedStrings[5519] ?? StringPool.DecodeAndCache(5519, 0, 0);
	}

	public static string my()
	{
		return StringPool.CachedStrings[5520] ?? StringPool.DecodeAndCache(5520, 0, 0);
	}

	public static string mz()
	{
		return StringPool.CachedStrings[5521] ?? StringPool.DecodeAndCache(5521, 0, 0);
	}

	public static string nB()
	{
		return StringPool.CachedStrings[5522] ?? StringPool.DecodeAndCache(5522, 0, 0);
	}

	public static string nC()
	{
		return StringPool.CachedStrings[5523] ?? StringPool.DecodeAndCache(5523, 0, 0);
	}

	public static string nZ()
	{
		return StringPool.CachedStrings[5524] ?? StringPool.DecodeAndCache(5524, 0, 0);
	}

	public static string nb()
	{
		return StringPool.CachedStrings[5525] ?? StringPool.DecodeAndCache(5525, 0, 0);
	}

	public static string nc()
	{
		return StringPool.CachedStrings[5526] ?? StringPool.DecodeAndCache(5526, 0, 0);
	}

	public static string nd()
	{
		return StringPool.CachedStrings[5527] ?? StringPool.DecodeAndCache(5527, 0, 0);
	}

	public static string oG()
	{
		return StringPool.CachedStrings[5528] ?? StringPool.DecodeAndCache(5528, 0, 0);
	}

	public static string pS()
	{
		return StringPool.CachedStrings[5529] ?? StringPool.DecodeAndCache(5529, 0, 0);
	}

	public static string ps()
	{
		return StringPool.CachedStrings[5530] ?? StringPool.DecodeAndCache(5530, 0, 0);
	}

	public static string qA()
	{
		return StringPool.CachedStrings[5531] ?? StringPool.DecodeAndCache(5531, 0, 0);
	}

	public static string qB()
	{
		return StringPool.CachedStrings[5532] ?? StringPool.DecodeAndCache(5532, 0, 0);
	}

	public static string qD()
	{
		return StringPool.CachedStrings[5533] ?? StringPool.DecodeAndCache(5533, 0, 0);
	}

	public static string qE()
	{
		return StringPool.CachedStrings[5534] ?? StringPool.DecodeAndCache(5534, 0, 0);
	}

	public static string qG()
	{
		return StringPool.CachedStrings[5535] ?? StringPool.DecodeAndCache(5535, 0, 0);
	}

	public static string qJ()
	{
		return StringPool.CachedStrings[5536] ?? StringPool.DecodeAndCache(5536, 0, 0);
	}

	public static string qP()
	{
		return StringPool.CachedStrings[5537] ?? StringPool.DecodeAndCache(5537, 0, 0);
	}

	public static string qQ()
	{
		return StringPool.CachedStrings[5538] ?? StringPool.DecodeAndCache(5538, 0, 0);
	}

	public static string qa()
	{
		return StringPool.CachedStrings[5539] ?? StringPool.DecodeAndCache(5539, 0, 0);
	}

	public static string qc()
	{
		return StringPool.CachedStrings[5540] ?? StringPool.DecodeAndCache(5540, 0, 0);
	}

	public static string qd()
	{
		return StringPool.CachedStrings[5541] ?? StringPool.DecodeAndCache(5541, 0, 0);
	}

	public static string qk()
	{
		return StringPool.CachedStrings[5542] ?? StringPool.DecodeAndCache(5542, 0, 0);
	}

	public static string qp()
	{
		return StringPool.CachedStrings[5543] ?? StringPool.DecodeAndCache(5543, 0, 0);
	}

	public static string qq()
	{
		return StringPool.CachedStrings[5544] ?? StringPool.DecodeAndCache(5544, 0, 0);
	}

	public static string qr()
	{
		return StringPool.CachedStrings[5545] ?? StringPool.DecodeAndCache(5545, 0, 0);
	}

	public static string rA()
	{
		return StringPool.CachedStrings[5546] ?? StringPool.DecodeAndCache(5546, 0, 0);
	}

	public static string rI()
	{
		return StringPool.CachedStrings[5547] ?? StringPool.DecodeAndCache(5547, 0, 0);
	}

	public static string rY()
	{
		return StringPool.CachedStrings[5548] ?? StringPool.DecodeAndCache(5548, 0, 0);
	}

	public static string rp()
	{
		return StringPool.CachedStrings[5549] ?? StringPool.DecodeAndCache(5549, 0, 0);
	}

	public static string rq()
	{
		return StringPool.CachedStrings[5550] ?? StringPool.DecodeAndCache(5550, 0, 0);
	}

	public static string sU()
	{
		return StringPool.CachedStrings[5551] ?? StringPool.DecodeAndCache(5551, 0, 0);
	}

	public static string sx()
	{
		return StringPool.CachedStrings[5552] ?? StringPool.DecodeAndCache(5552, 0, 0);
	}

	public static string tL()
	{
		return StringPool.CachedStrings[5553] ?? StringPool.DecodeAndCache(5553, 0, 0);
	}

	public static string tM()
	{
		return StringPool.CachedStrings[5554] ?? StringPool.DecodeAndCache(5554, 0, 0);
	}

	public static string tX()
	{
		return StringPool.CachedStrings[5555] ?? StringPool.DecodeAndCache(5555, 0, 0);
	}

	public static string tk()
	{
		return StringPool.CachedStrings[5556] ?? StringPool.DecodeAndCache(5556, 0, 0);
	}

	public static string tl()
	{
		return StringPool.CachedStrings[5557] ?? StringPool.DecodeAndCache(5557, 0, 0);
	}

	public static string ud()
	{
		return StringPool.CachedStrings[5558] ?? StringPool.DecodeAndCache(5558, 0, 0);
	}

	public static string un()
	{
		return StringPool.CachedStrings[5559] ?? StringPool.DecodeAndCache(5559, 0, 0);
	}

	public static string uo()
	{
		return StringPool.CachedStrings[5560] ?? StringPool.DecodeAndCache(5560, 0, 0);
	}

	public static string uw()
	{
		return StringPool.CachedStrings[5561] ?? StringPool.DecodeAndCache(5561, 0, 0);
	}

	public static string ux()
	{
		return StringPool.CachedStrings[5562] ?? StringPool.DecodeAndCache(5562, 0, 0);
	}

	public static string vB()
	{
		return StringPool.CachedStrings[5563] ?? StringPool.DecodeAndCache(5563, 0, 0);
	}

	public static string vC()
	{
		return StringPool.CachedStrings[5564] ?? StringPool.DecodeAndCache(5564, 0, 0);
	}

	public static string vD()
	{
		return StringPool.CachedStrings[5565] ?? StringPool.DecodeAndCache(5565, 0, 0);
	}

	public static string vE()
	{
		return StringPool.CachedStrings[5566] ?? StringPool.DecodeAndCache(5566, 0, 0);
	}

	public static string vF()
	{
		return StringPool.CachedStrings[5567] ?? StringPool.DecodeAndCache(5567, 0, 0);
	}

	public static string vG()
	{
		return StringPool.CachedStrings[5568] ?? StringPool.DecodeAndCache(5568, 0, 0);
	}

	public static string vH()
	{
		return StringPool.CachedStrings[5569] ?? StringPool.DecodeAndCache(5569, 0, 0);
	}

	public static string vI()
	{
		return StringPool.CachedStrings[5570] ?? StringPool.DecodeAndCache(5570, 0, 0);
	}

	public static string vJ()
	{
		return StringPool.CachedStrings[5571] ?? StringPool.DecodeAndCache(5571, 0, 0);
	}

	public static string vK()
	{
		return StringPool.CachedStrings[5572] ?? StringPool.DecodeAndCache(5572, 0, 0);
	}

	public static string vL()
	{
		return StringPool.CachedStrings[5573] ?? StringPool.DecodeAndCache(5573, 0, 0);
	}

	public static string vX()
	{
		return StringPool.CachedStrings[5574] ?? StringPool.DecodeAndCache(5574, 0, 0);
	}

	public static string va()
	{
		return StringPool.CachedStrings[5575] ?? StringPool.DecodeAndCache(5575, 0, 0);
	}

	public static string vb()
	{
		return StringPool.CachedStrings[5576] ?? StringPool.DecodeAndCache(5576, 0, 0);
	}

	public static string vc()
	{
		return StringPool.CachedStrings[5577] ?? StringPool.DecodeAndCache(5577, 0, 0);
	}

	public static string vd()
	{
		return StringPool.CachedStrings[5578] ?? StringPool.DecodeAndCache(5578, 0, 0);
	}

	public static string ve()
	{
		return StringPool.CachedStrings[5579] ?? StringPool.DecodeAndCache(5579, 0, 0);
	}

	public static string vf()
	{
		return StringPool.CachedStrings[5580] ?? StringPool.DecodeAndCache(5580, 0, 0);
	}

	public static string vg()
	{
		return StringPool.CachedStrings[5581] ?? StringPool.DecodeAndCache(5581, 0, 0);
	}

	public static string vh()
	{
		return StringPool.CachedStrings[5582] ?? StringPool.DecodeAndCache(5582, 0, 0);
	}

	public static string vi()
	{
		return StringPool.CachedStrings[5583] ?? StringPool.DecodeAndCache(5583, 0, 0);
	}

	public static string vj()
	{
		return StringPool.CachedStrings[5584] ?? StringPool.DecodeAndCache(5584, 0, 0);
	}

	public static string vk()
	{
		return StringPool.CachedStrings[5585] ?? StringPool.DecodeAndCache(5585, 0, 0);
	}

	public static string vl()
	{
		return StringPool.CachedStrings[5586] ?? StringPool.DecodeAndCache(5586, 0, 0);
	}

	public static string wA()
	{
		return StringPool.CachedStrings[5587] ?? StringPool.DecodeAndCache(5587, 0, 0);
	}

	public static string wB()
	{
		return StringPool.CachedStrings[5588] ?? StringPool.DecodeAndCache(5588, 0, 0);
	}

	public static string wC()
	{
		return StringPool.CachedStrings[5589] ?? StringPool.DecodeAndCache(5589, 0, 0);
	}

	public static string wE()
	{
		return StringPool.CachedStrings[5590] ?? StringPool.DecodeAndCache(5590, 0, 0);
	}

	public static string wG()
	{
		return StringPool.CachedStrings[5591] ?? StringPool.DecodeAndCache(5591, 0, 0);
	}

	public static string wH()
	{
		return StringPool.CachedStrings[5592] ?? StringPool.DecodeAndCache(5592, 0, 0);
	}

	public static string wI()
	{
		return StringPool.CachedStrings[5593] ?? StringPool.DecodeAndCache(5593, 0, 0);
	}

	public static string wJ()
	{
		return StringPool.CachedStrings[5594] ?? StringPool.DecodeAndCache(5594, 0, 0);
	}

	public static string wK()
	{
		return StringPool.CachedStrings[5595] ?? StringPool.DecodeAndCache(5595, 0, 0);
	}

	public static string wL()
	{
		return StringPool.CachedStrings[5596] ?? StringPool.DecodeAndCache(5596, 0, 0);
	}

	public static string wM()
	{
		return StringPool.CachedStrings[5597] ?? StringPool.DecodeAndCache(5597, 0, 0);
	}

	public static string wN()
	{
		return StringPool.CachedStrings[5598] ?? StringPool.DecodeAndCache(5598, 0, 0);
	}

	public static string wU()
	{
		return StringPool.CachedStrings[5599] ?? StringPool.DecodeAndCache(5599, 0, 0);
	}

	public static string wa()
	{
		return StringPool.CachedStrings[5600] ?? StringPool.DecodeAndCache(5600, 0, 0);
	}

	public static string wb()
	{
		return StringPool.CachedStrings[5601] ?? StringPool.DecodeAndCache(5601, 0, 0);
	}

	public static string wg()
	{
		return StringPool.CachedStrings[5602] ?? StringPool.DecodeAndCache(5602, 0, 0);
	}

	public static string wh()
	{
		return StringPool.CachedStrings[5603] ?? StringPool.DecodeAndCache(5603, 0, 0);
	}

	public static string wi()
	{
		return StringPool.CachedStrings[5604] ?? StringPool.DecodeAndCache(5604, 0, 0);
	}

	public static string wj()
	{
		return StringPool.CachedStrings[5605] ?? StringPool.DecodeAndCache(5605, 0, 0);
	}

	public static string wk()
	{
		return StringPool.CachedStrings[5606] ?? StringPool.DecodeAndCache(5606, 0, 0);
	}

	public static string wl()
	{
		return StringPool.CachedStrings[5607] ?? StringPool.DecodeAndCache(5607, 0, 0);
	}

	public static string wm()
	{
		return StringPool.CachedStrings[5608] ?? StringPool.DecodeAndCache(5608, 0, 0);
	}

	public static string wy()
	{
		return StringPool.CachedStrings[5609] ?? StringPool.DecodeAndCache(5609, 0, 0);
	}

	public static string yV()
	{
		return StringPool.CachedStrings[5610] ?? StringPool.DecodeAndCache(5610, 0, 0);
	}

	public static string yW()
	{
		return StringPool.CachedStrings[5611] ?? StringPool.DecodeAndCache(5611, 0, 0);
	}

	public static string yX()
	{
		return StringPool.CachedStrings[5612] ?? StringPool.DecodeAndCache(5612, 0, 0);
	}

	public static string yY()
	{
		return StringPool.CachedStrings[5613] ?? StringPool.DecodeAndCache(5613, 0, 0);
	}

	public static string yZ()
	{
		return StringPool.CachedStrings[5614] ?? StringPool.DecodeAndCache(5614, 0, 0);
	}

	public static string yv()
	{
		return StringPool.CachedStrings[5615] ?? StringPool.DecodeAndCache(5615, 0, 0);
	}

	public static string yw()
	{
		return StringPool.CachedStrings[5616] ?? StringPool.DecodeAndCache(5616, 0, 0);
	}

	public static string yx()
	{
		return StringPool.CachedStrings[5617] ?? StringPool.DecodeAndCache(5617, 0, 0);
	}

	public static string yy()
	{
		return StringPool.CachedStrings[5618] ?? StringPool.DecodeAndCache(5618, 0, 0);
	}

	public static string yz()
	{
		return StringPool.CachedStrings[5619] ?? StringPool.DecodeAndCache(5619, 0, 0);
	}

	public static string zK()
	{
		return StringPool.CachedStrings[5620] ?? StringPool.DecodeAndCache(5620, 0, 0);
	}

	public static string zR()
	{
		return StringPool.CachedStrings[5621] ?? StringPool.DecodeAndCache(5621, 0, 0);
	}

	/// <summary>
	/// CJK identifiers are valid C# names; this accessor and the next two read slots 5622 to 5624.
	/// </summary>
	public static string 本地存储写入异常()
	{
		return StringPool.CachedStrings[5622] ?? StringPool.DecodeAndCache(5622, 0, 0);
	}

	public static string 本地存储写入结果为NULL()
	{
		return StringPool.CachedStrings[5623] ?? StringPool.DecodeAndCache(5623, 0, 0);
	}

	/// <summary>
	/// Slot 5624 closes the run of 986 consecutive method accessors that began at slot 4639.
	/// </summary>
	public static string 本地存储写入被禁用()
	{
		return StringPool.CachedStrings[5624] ?? StringPool.DecodeAndCache(5624, 0, 0);
	}

	/// <summary>
	/// From here to seriesSeasonInfoUrl, 39 expression-bodied read-only properties cover slots 5625
	/// to 5663. They use the same null check and fill as the methods but are read without
	/// parentheses.
	/// </summary>
	public static string AddUserToNas => StringPool.CachedStrings[5625] ?? StringPool.DecodeAndCache(5625, 0, 0);

	public static string FileDownloadHandler => StringPool.CachedStrings[5626] ?? StringPool.DecodeAndCache(5626, 0, 0);

	public static string ProcessMOfficeDiskActionAsync => StringPool.CachedStrings[5627] ?? StringPool.DecodeAndCache(5627, 0, 0);

	public static string RANGE => StringPool.CachedStrings[5628] ?? StringPool.DecodeAndCache(5628, 0, 0);

	public static string bPM => StringPool.CachedStrings[5629] ?? StringPool.DecodeAndCache(5629, 0, 0);

	public static string bPO => StringPool.CachedStrings[5630] ?? StringPool.DecodeAndCache(5630, 0, 0);

	public static string bPP => StringPool.CachedStrings[5631] ?? StringPool.DecodeAndCache(5631, 0, 0);

	public static string bPQ => StringPool.CachedStrings[5632] ?? StringPool.DecodeAndCache(5632, 0, 0);

	public static string bPR => StringPool.CachedStrings[5633] ?? StringPool.DecodeAndCache(5633, 0, 0);

	public static string bPS => StringPool.CachedStrings[5634] ?? StringPool.DecodeAndCache(5634, 0, 0);

	public static string bPV => StringPool.CachedStrings[5635] ?? StringPool.DecodeAndCache(5635, 0, 0);

	public static string bPW => StringPool.CachedStrings[5636] ?? StringPool.DecodeAndCache(5636, 0, 0);

	public static string bPX => StringPool.CachedStrings[5637] ?? StringPool.DecodeAndCache(5637, 0, 0);

	public static string bPY => StringPool.CachedStrings[5638] ?? StringPool.DecodeAndCache(5638, 0, 0);

	public static string bPZ => StringPool.CachedStrings[5639] ?? StringPool.DecodeAndCache(5639, 0, 0);

	public static string bQb => StringPool.CachedStrings[5640] ?? StringPool.DecodeAndCache(5640, 0, 0);

	public static string bQc => StringPool.CachedStrings[5641] ?? StringPool.DecodeAndCache(5641, 0, 0);

	public static string bQd => StringPool.CachedStrings[5642] ?? StringPool.DecodeAndCache(5642, 0, 0);

	public static string bQe => StringPool.CachedStrings[5643] ?? StringPool.DecodeAndCache(5643, 0, 0);

	public static string bQf => StringPool.CachedStrings[5644] ?? StringPool.DecodeAndCache(5644, 0, 0);

	public static string bQh => StringPool.CachedStrings[5645] ?? StringPool.DecodeAndCache(5645, 0, 0);

	public static string bQi => StringPool.CachedStrings[5646] ?? StringPool.DecodeAndCache(5646, 0, 0);

	public static string bQj => StringPool.CachedStrings[5647] ?? StringPool.DecodeAndCache(5647, 0, 0);

	public static string bQk => StringPool.CachedStrings[5648] ?? StringPool.DecodeAndCache(5648, 0, 0);

	public static string bQm => StringPool.CachedStrings[5649] ?? StringPool.DecodeAndCache(5649, 0, 0);

	public static string bQn => StringPool.CachedStrings[5650] ?? StringPool.DecodeAndCache(5650, 0, 0);

	public static string bQo => StringPool.CachedStrings[5651] ?? StringPool.DecodeAndCache(5651, 0, 0);

	public static string bQp => StringPool.CachedStrings[5652] ?? StringPool.DecodeAndCache(5652, 0, 0);

	public static string bQr => StringPool.CachedStrings[5653] ?? StringPool.DecodeAndCache(5653, 0, 0);

	public static string eVrBlsdA => StringPool.CachedStrings[5654] ?? StringPool.DecodeAndCache(5654, 0, 0);

	public static string eVrBlsdQ => StringPool.CachedStrings[5655] ?? StringPool.DecodeAndCache(5655, 0, 0);

	public static string enJFAEleC => StringPool.CachedStrings[5656] ?? StringPool.DecodeAndCache(5656, 0, 0);

	public static string mediaDetailInfo => StringPool.CachedStrings[5657] ?? StringPool.DecodeAndCache(5657, 0, 0);

	public static string mediaItemListInfoUrl => StringPool.CachedStrings[5658] ?? StringPool.DecodeAndCache(5658, 0, 0);

	public static string nextUpInfoUrl => StringPool.CachedStrings[5659] ?? StringPool.DecodeAndCache(5659, 0, 0);

	public static string norrabex_api_client => StringPool.CachedStrings[5660] ?? StringPool.DecodeAndCache(5660, 0, 0);

	public static string seriesEpisodeInfoByMockDataUrl => StringPool.CachedStrings[5661] ?? StringPool.DecodeAndCache(5661, 0, 0);

	public static string seriesSeasonInfoByMockDataUrl => StringPool.CachedStrings[5662] ?? StringPool.DecodeAndCache(5662, 0, 0);

	/// <summary>
	/// Slot 5663 is the last of the property block.
	/// </summary>
	public static string seriesSeasonInfoUrl => StringPool.CachedStrings[5663] ?? StringPool.DecodeAndCache(5663, 0, 0);

	/// <summary>
	/// Method accessors resume at slot 5664. The 66 methods through agk take consecutive slots up
	/// to 5729, and their names do not follow slot order.
	/// </summary>
	public static string QR()
	{
		return StringPool.CachedStrings[5664] ?? StringPool.DecodeAndCache(5664, 0, 0);
	}

	public static string RB()
	{
		return StringPool.CachedStrings[5665] ?? StringPool.DecodeAndCache(5665, 0, 0);
	}

	public static string Ra()
	{
		return StringPool.CachedStrings[5666] ?? StringPool.DecodeAndCache(5666, 0, 0);
	}

	public static string Rb()
	{
		return StringPool.CachedStrings[5667] ?? StringPool.DecodeAndCache(5667, 0, 0);
	}

	public static string aMZ()
	{
		return StringPool.CachedStrings[5668] ?? StringPool.DecodeAndCache(5668, 0, 0);
	}

	public static string aMy()
	{
		return StringPool.CachedStrings[5669] ?? StringPool.DecodeAndCache(5669, 0, 0);
	}

	public static string aMz()
	{
		return StringPool.CachedStrings[5670] ?? StringPool.DecodeAndCache(5670, 0, 0);
	}

	public static string ahS()
	{
		return StringPool.CachedStrings[5671] ?? StringPool.DecodeAndCache(5671, 0, 0);
	}

	public static string aiR()
	{
		return StringPool.CachedStrings[5672] ?? StringPool.DecodeAndCache(5672, 0, 0);
	}

	public static string amA()
	{
		return StringPool.CachedStrings[5673] ?? StringPool.DecodeAndCache(5673, 0, 0);
	}

	public static string amB()
	{
		return StringPool.CachedStrings[5674] ?? StringPool.DecodeAndCache(5674, 0, 0);
	}

	public static string amC()
	{
		return StringPool.CachedStrings[5675] ?? StringPool.DecodeAndCache(5675, 0, 0);
	}

	public static string amD()
	{
		return StringPool.CachedStrings[5676] ?? StringPool.DecodeAndCache(5676, 0, 0);
	}

	public static string amE()
	{
		return StringPool.CachedStrings[5677] ?? StringPool.DecodeAndCache(5677, 0, 0);
	}

	public static string amF()
	{
		return StringPool.CachedStrings[5678] ?? StringPool.DecodeAndCache(5678, 0, 0);
	}

	public static string amG()
	{
		return StringPool.CachedStrings[5679] ?? StringPool.DecodeAndCache(5679, 0, 0);
	}

	public static string amH()
	{
		return StringPool.CachedStrings[5680] ?? StringPool.DecodeAndCache(5680, 0, 0);
	}

	public static string ama()
	{
		return StringPool.CachedStrings[5681] ?? StringPool.DecodeAndCache(5681, 0, 0);
	}

	public static string amb()
	{
		return StringPool.CachedStrings[5682] ?? StringPool.DecodeAndCache(5682, 0, 0);
	}

	public static string amc()
	{
		return StringPool.CachedStrings[5683] ?? StringPool.DecodeAndCache(5683, 0, 0);
	}

	public static string amd()
	{
		return StringPool.CachedStrings[5684] ?? StringPool.DecodeAndCache(5684, 0, 0);
	}

	public static string ame()
	{
		return StringPool.CachedStrings[5685] ?? StringPool.DecodeAndCache(5685, 0, 0);
	}

	public static string amf()
	{
		return StringPool.CachedStrings[5686] ?? StringPool.DecodeAndCache(5686, 0, 0);
	}

	public static string amg()
	{
		return StringPool.CachedStrings[5687] ?? StringPool.DecodeAndCache(5687, 0, 0);
	}

	public static string amh()
	{
		return StringPool.CachedStrings[5688] ?? StringPool.DecodeAndCache(5688, 0, 0);
	}

	public static string oX()
	{
		return StringPool.CachedStrings[5689] ?? StringPool.DecodeAndCache(5689, 0, 0);
	}

	public static string aNG()
	{
		return StringPool.CachedStrings[5690] ?? StringPool.DecodeAndCache(5690, 0, 0);
	}

	public static string aNQ()
	{
		return StringPool.CachedStrings[5691] ?? StringPool.DecodeAndCache(5691, 0, 0);
	}

	public static string aNR()
	{
		return StringPool.CachedStrings[5692] ?? StringPool.DecodeAndCache(5692, 0, 0);
	}

	public static string aNS()
	{
		return StringPool.CachedStrings[5693] ?? StringPool.DecodeAndCache(5693, 0, 0);
	}

	public static string aNa()
	{
		return StringPool.CachedStrings[5694] ?? StringPool.DecodeAndCache(5694, 0, 0);
	}

	public static string aNi()
	{
		return StringPool.CachedStrings[5695] ?? StringPool.DecodeAndCache(5695, 0, 0);
	}

	public static string aNp()
	{
		return StringPool.CachedStrings[5696] ?? StringPool.DecodeAndCache(5696, 0, 0);
	}

	public static string aNq()
	{
		return StringPool.CachedStrings[5697] ?? StringPool.DecodeAndCache(5697, 0, 0);
	}

	public static string aOC()
	{
		return StringPool.CachedStrings[5698] ?? StringPool.DecodeAndCache(5698, 0, 0);
	}

	public static string aOD()
	{
		return StringPool.CachedStrings[5699] ?? StringPool.DecodeAndCache(5699, 0, 0);
	}

	public static string aOE()
	{
		return StringPool.CachedStrings[5700] ?? StringPool.DecodeAndCache(5700, 0, 0);
	}

	public static string aOG()
	{
		return StringPool.CachedStrings[5701] ?? StringPool.DecodeAndCache(5701, 0, 0);
	}

	public static string aOH()
	{
		return StringPool.CachedStrings[5702] ?? StringPool.DecodeAndCache(5702, 0, 0);
	}

	public static string aOI()
	{
		return StringPool.CachedStrings[5703] ?? StringPool.DecodeAndCache(5703, 0, 0);
	}

	public static string aOJ()
	{
		return StringPool.CachedStrings[5704] ?? StringPool.DecodeAndCache(5704, 0, 0);
	}

	public static string aOK()
	{
		return StringPool.CachedStrings[5705] ?? StringPool.DecodeAndCache(5705, 0, 0);
	}

	public static string aOb()
	{
		return StringPool.CachedStrings[5706] ?? StringPool.DecodeAndCache(5706, 0, 0);
	}

	public static string aOd()
	{
		return StringPool.CachedStrings[5707] ?? StringPool.DecodeAndCache(5707, 0, 0);
	}

	public static string amY()
	{
		return StringPool.CachedStrings[5708] ?? StringPool.DecodeAndCache(5708, 0, 0);
	}

	public static string mM()
	{
		return StringPool.CachedStrings[5709] ?? StringPool.DecodeAndCache(5709, 0, 0);
	}

	public static string NN()
	{
		return StringPool.CachedStrings[5710] ?? StringPool.DecodeAndCache(5710, 0, 0);
	}

	public static string Ni()
	{
		return StringPool.CachedStrings[5711] ?? StringPool.DecodeAndCache(5711, 0, 0);
	}

	public static string Nn()
	{
		return StringPool.CachedStrings[5712] ?? StringPool.DecodeAndCache(5712, 0, 0);
	}

	public static string mf()
	{
		return StringPool.CachedStrings[5713] ?? StringPool.DecodeAndCache(5713, 0, 0);
	}

	public static string mn()
	{
		return StringPool.CachedStrings[5714] ?? StringPool.DecodeAndCache(5714, 0, 0);
	}

	public static string NO()
	{
		return StringPool.CachedStrings[5715] ?? StringPool.DecodeAndCache(5715, 0, 0);
	}

	public static string No()
	{
		return StringPool.CachedStrings[5716] ?? StringPool.DecodeAndCache(5716, 0, 0);
	}

	public static string NP()
	{
		return StringPool.CachedStrings[5717] ?? StringPool.DecodeAndCache(5717, 0, 0);
	}

	public static string Np()
	{
		return StringPool.CachedStrings[5718] ?? StringPool.DecodeAndCache(5718, 0, 0);
	}

	public static string NQ()
	{
		return StringPool.CachedStrings[5719] ?? StringPool.DecodeAndCache(5719, 0, 0);
	}

	public static string Nq()
	{
		return StringPool.CachedStrings[5720] ?? StringPool.DecodeAndCache(5720, 0, 0);
	}

	public static string NR()
	{
		return StringPool.CachedStrings[5721] ?? StringPool.DecodeAndCache(5721, 0, 0);
	}

	public static string Nr()
	{
		return StringPool.CachedStrings[5722] ?? StringPool.DecodeAndCache(5722, 0, 0);
	}

	public static string Ns()
	{
		return StringPool.CachedStrings[5723] ?? StringPool.DecodeAndCache(5723, 0, 0);
	}

	public static string NT()
	{
		return StringPool.CachedStrings[5724] ?? StringPool.DecodeAndCache(5724, 0, 0);
	}

	public static string Nt()
	{
		return StringPool.CachedStrings[5725] ?? StringPool.DecodeAndCache(5725, 0, 0);
	}

	public static string NU()
	{
		return StringPool.CachedStrings[5726] ?? StringPool.DecodeAndCache(5726, 0, 0);
	}

	/// <summary>
	/// Reads slot 5727, not 195. Unlike the other GetStringN accessors, whose numbers equal their
	/// slots, this name does not give its slot.
	/// </summary>
	public static string GetString195()
	{
		return StringPool.CachedStrings[5727] ?? StringPool.DecodeAndCache(5727, 0, 0);
	}

	public static string Nu()
	{
		return StringPool.CachedStrings[5728] ?? StringPool.DecodeAndCache(5728, 0, 0);
	}

	/// <summary>
	/// Slot 5729 is the highest slot used and the last valid index of the 5730-element array, so an
	/// accessor for a higher slot needs a larger array.
	/// </summary>
	public static string agk()
	{
		return StringPool.CachedStrings[5729] ?? StringPool.DecodeAndCache(5729, 0, 0);
	}
}
