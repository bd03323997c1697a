/*
 * Holds fixed slot-game settings as static fields and builds JSON strings from hard-coded data.
 * Callers read the counts, pay table, line paths and bet amounts directly. ListLine and
 * KindRewards each build a fresh JObject on every call and return it as indented text, so nothing
 * is cached or shared between calls. ListLine repeats the LineInit paths in JSON form, with each
 * value shifted up by three. A second small component removes itself as soon as it starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
public class PayData
{
	/// <summary>
	/// One character per symbol; its length of 7 matches totalSymbols and the row count of table.
	/// </summary>
	public static string StringIcon = "0123456";
	public static int totalSymbols = 7;
	/// <summary>
	/// Must equal the row count of LineInit and the number of lines ListLine emits, which are both
	/// 20.
	/// </summary>
	public static int TotalLines = 20;
	public static int wildIndex = 5;
	public static int scatterIndex = 9;
	public static float Height = 1.05f;
	public static int totalFreeSpins = 8;
	/// <summary>
	/// Read as table[symbolRow, column], with 7 rows (one per symbol) by 5 columns, so the column
	/// index must stay in 0 to 4. Row 5 yields 0 in every column but the last.
	/// </summary>
	public static int[,] table = new int[,] 
	{    //Cherry    Grape     Melon   Bar           Free
		{0,   0,   	1,        3,     	10},	// BG
		{0,   0,   	1,        4,     	15}, 	// Icon 1
		{0,   0,   	2,        8,     	55}, 	// Icon 2
		{0,   0,   	3,       20,    	200}, 	// Icon 3
		{0,   0,   	4,       35,    	250}, 	// Icon 4
		{0,   0,   	0,        0,     	350}, 	// Icon 5
		{0,   0,   	5,       45,    	700}  	// Icon 6
	};
	/// <summary>
	/// Declared with no rows, so GetLength(0) is 0 and any indexed read throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static int[,] LineRoll = new int[,]
	{
	}; 
	
	/// <summary>
	/// Twenty paths, one per line, each giving for reels 0 to 4 a row index from 0 to 2. For
	/// example, {2,0,2,0,2} alternates between row indices 2 and 0 across the five reels.
	/// </summary>
	public static int[,] LineInit = new int[,]
	{
		{1,   1,      1,     1,     1},// = 5
		{2,   2,      2,     2,     2},// = 6
		{0,   0,      0,     0,     0},// = 4
		{1,   1,      2,     1,     1},// = 11
		{1,   1,      0,     1,     1},// = 11
		{2,   2,      1,     2,     2},// = 12
		{0,   0,      1,     0,     0},// = 3
		{2,   0,      2,     0,     2},// = 14
		{0,   2,      0,     2,     0},// = 9
		{1,   2,      0,     2,     1},// = 11
		{0,   1,      2,     1,     0},// = 10
		{2,   1,      0,     1,     2},// = 11
		{1,   0,      1,     2,     1},// = 10
		{1,   2,      1,     0,     1},// = 10
		{0,   1,      1,     1,     0},// = 9
		{2,   1,      1,     1,     2},// = 12
		{1,   2,      2,     2,     1},// = 11
		{1,   0,      0,     0,     1},// = 9
		{0,   0,      1,     2,     2},// = 8
		{2,   2,      1,     0,     0},// = 10
	};
	/// <summary>
	/// Builds a new dictionary on each call, so a caller may change it without affecting later
	/// calls. Keys 1 to 3 together hold each value 11 to 20 exactly once. Keys 4 to 6 together hold
	/// each value 21 to 30 exactly once, in groups of three or four.
	/// </summary>
	public static Dictionary<int, int[]> GroupLine()
	{
		Dictionary<int, int[]> groupRows = new Dictionary<int, int[]>();
		groupRows.Add(1, new int[] {16, 12, 18});
		groupRows.Add(2, new int[] {15, 11, 14, 20});
		groupRows.Add(3, new int[] {17, 13, 19});
		groupRows.Add(4, new int[] {26, 22, 29});
		groupRows.Add(5, new int[] {24, 23, 27, 28});
		groupRows.Add(6, new int[] {25, 21, 30});

		return groupRows;
	}
	/// <summary>
	/// Five bet amounts in ascending order, so index 0 is the smallest and index 4 the largest.
	/// </summary>
	public static int[] betting = new int[] {
		100,
		200,
		300, 
		500, 
		1000
		};
	/// <summary>
	/// Encodes the same twenty paths as LineInit, but each value is LineInit's value plus 3. For
	/// example, the LineInit row {1,1,2,1,1} becomes line4 with values 4,4,5,4,4 under keys "0" to
	/// "4". Neither table is derived from the other, so a change to one must be copied to the other
	/// by hand.
	/// </summary>
	public static string ListLine()
	{
		

		JObject row0 = new JObject();
		row0["0"] = 4;
		row0["1"] = 4;
		row0["2"] = 4;
		row0["3"] = 4;
		row0["4"] = 4;
		JObject row1 = new JObject();
		row1["0"] = 5;
		row1["1"] = 5;
		row1["2"] = 5;
		row1["3"] = 5;
		row1["4"] = 5;
		JObject row2 = new JObject();
		row2["0"] = 3;
		row2["1"] = 3;
		row2["2"] = 3;
		row2["3"] = 3;
		row2["4"] = 3;
		JObject row3 = new JObject();
		row3["0"] = 4;
		row3["1"] = 4;
		row3["2"] = 5;
		row3["3"] = 4;
		row3["4"] = 4;
		JObject row4 = new JObject();
		row4["0"] = 4;
		row4["1"] = 4;
		row4["2"] = 3;
		row4["3"] = 4;
		row4["4"] = 4;
		JObject row5 = new JObject();
		row5["0"] = 5;
		row5["1"] = 5;
		row5["2"] = 4;
		row5["3"] = 5;
		row5["4"] = 5;
		JObject row6 = new JObject();
		row6["0"] = 3;
		row6["1"] = 3;
		row6["2"] = 4;
		row6["3"] = 3;
		row6["4"] = 3;
		JObject row7 = new JObject();
		row7["0"] = 5;
		row7["1"] = 3;
		row7["2"] = 5;
		row7["3"] = 3;
		row7["4"] = 5;
		JObject row8 = new JObject();
		row8["0"] = 3;
		row8["1"] = 5;
		row8["2"] = 3;
		row8["3"] = 5;
		row8["4"] = 3;
		JObject row9 = new JObject();
		row9["0"] = 4;
		row9["1"] = 5;
		row9["2"] = 3;
		row9["3"] = 5;
		row9["4"] = 4;
		JObject row10 = new JObject();
		row10["0"] = 3;
		row10["1"] = 4;
		row10["2"] = 5;
		row10["3"] = 4;
		row10["4"] = 3;
		JObject row11 = new JObject();
		row11["0"] = 5;
		row11["1"] = 4;
		row11["2"] = 3;
		row11["3"] = 4;
		row11["4"] = 5;
		JObject row12 = new JObject();
		row12["0"] = 4;
		row12["1"] = 3;
		row12["2"] = 4;
		row12["3"] = 5;
		row12["4"] = 4;
		JObject row13 = new JObject();
		row13["0"] = 4;
		row13["1"] = 5;
		row13["2"] = 4;
		row13["3"] = 3;
		row13["4"] = 4;
		JObject row14 = new JObject();
		row14["0"] = 3;
		row14["1"] = 4;
		row14["2"] = 4;
		row14["3"] = 4;
		row14["4"] = 3;
		JObject row15 = new JObject();
		row15["0"] = 5;
		row15["1"] = 4;
		row15["2"] = 4;
		row15["3"] = 4;
		row15["4"] = 5;
		JObject row16 = new JObject();
		row16["0"] = 4;
		row16["1"] = 5;
		row16["2"] = 5;
		row16["3"] = 5;
		row16["4"] = 4;
		JObject row17 = new JObject();
		row17["0"] = 4;
		row17["1"] = 3;
		row17["2"] = 3;
		row17["3"] = 3;
		row17["4"] = 4;
		JObject row18 = new JObject();
		row18["0"] = 3;
		row18["1"] = 3;
		row18["2"] = 4;
		row18["3"] = 5;
		row18["4"] = 5;
		JObject row19 = new JObject();
		row19["0"] = 5;
		row19["1"] = 5;
		row19["2"] = 4;
		row19["3"] = 3;
		row19["4"] = 3;

		// Keys run one-based (line1 to line20) while the row variables are zero-based. JObject.Add
		// throws if a key repeats, so each name must stay unique.
		JObject LineInit = new JObject();
		LineInit.Add("line1", row0);
		LineInit.Add("line2", row1);
		LineInit.Add("line3", row2);
		LineInit.Add("line4", row3);
		LineInit.Add("line5", row4);
		LineInit.Add("line6", row5);
		LineInit.Add("line7", row6);
		LineInit.Add("line8", row7);
		LineInit.Add("line9", row8);
		LineInit.Add("line10", row9);
		LineInit.Add("line11", row10);
		LineInit.Add("line12", row11);
		LineInit.Add("line13", row12);
		LineInit.Add("line14", row13);
		LineInit.Add("line15", row14);
		LineInit.Add("line16", row15);
		LineInit.Add("line17", row16);
		LineInit.Add("line18", row17);
		LineInit.Add("line19", row18);
		LineInit.Add("line20", row19);
		// JObject.ToString() produces indented JSON, so the returned text spans several lines.
		return LineInit.ToString();
		
		
	}
	/// <summary>
	/// Returns twenty reward entries as indented JSON, keyed reward1 to reward20 with a matching id
	/// from 1 to 20. Each entry's icon is the number in its type label minus one, and x is the
	/// count in the label. For example, "Icon 7 x3" has icon 6 and x 3.
	/// </summary>
	public static string KindRewards()
	{
		JObject row0 = new JObject();
		row0["id"] = 1;
		row0["type"] = "Miss";
		// Only the Miss entry sets icon to a string rather than an int, so a reader of this field
		// must accept both JSON types.
		row0["icon"] = string.Empty;
		row0["x"] = 5;
		JObject row1 = new JObject();
		row1["id"] = 2;
		row1["type"] = "Icon 1 x3";
		row1["icon"] = 0;
		row1["x"] = 3;
		JObject row2 = new JObject();
		row2["id"] = 3;
		row2["type"] = "Icon 2 x3";
		row2["icon"] = 1;
		row2["x"] = 3;
		JObject row3 = new JObject();
		row3["id"] = 4;
		row3["type"] = "Icon 3 x3";
		row3["icon"] = 2;
		row3["x"] = 3;
		JObject row4 = new JObject();
		row4["id"] = 5;
		row4["type"] = "Icon 4 x3";
		row4["icon"] = 3;
		row4["x"] = 3;
		JObject row5 = new JObject();
		row5["id"] = 6;
		row5["type"] = "Icon 1 x4";
		row5["icon"] = 0;
		row5["x"] = 4;
		JObject row6 = new JObject();
		row6["id"] = 7;
		row6["type"] = "Icon 5 x3";
		row6["icon"] = 4;
		row6["x"] = 3;
		JObject row7 = new JObject();
		row7["id"] = 8;
		row7["type"] = "Icon 2 x4";
		row7["icon"] = 1;
		row7["x"] = 4;
		JObject row8 = new JObject();
		row8["id"] = 9;
		row8["type"] = "Icon 7 x3";
		row8["icon"] = 6;
		row8["x"] = 3;
		JObject row9 = new JObject();
		row9["id"] = 10;
		row9["type"] = "Icon 3 x4";
		row9["icon"] = 2;
		row9["x"] = 4;
		JObject row10 = new JObject();
		row10["id"] = 11;
		row10["type"] = "Icon 1 x5";
		row10["icon"] = 0;
		row10["x"] = 5;
		JObject row11 = new JObject();
		row11["id"] = 12;
		row11["type"] = "Icon 2 x5";
		row11["icon"] = 1;
		row11["x"] = 5;
		JObject row12 = new JObject();
		row12["id"] = 13;
		row12["type"] = "Icon 4 x4";
		row12["icon"] = 3;
		row12["x"] = 4;
		JObject row13 = new JObject();
		row13["id"] = 14;
		row13["type"] = "Icon 5 x4";
		row13["icon"] = 4;
		row13["x"] = 4;
		JObject row14 = new JObject();
		row14["id"] = 15;
		row14["type"] = "Icon 7 x4";
		row14["icon"] = 6;
		row14["x"] = 4;
		JObject row15 = new JObject();
		row15["id"] = 16;
		row15["type"] = "Icon 3 x5";
		row15["icon"] = 2;
		row15["x"] = 5;
		JObject row16 = new JObject();
		row16["id"] = 17;
		row16["type"] = "Icon 4 x5";
		row16["icon"] = 3;
		row16["x"] = 5;
		JObject row17 = new JObject();
		row17["id"] = 18;
		row17["type"] = "Icon 5 x5";
		row17["icon"] = 4;
		row17["x"] = 5;
		JObject row18 = new JObject();
		row18["id"] = 19;
		row18["type"] = "Icon 6 x5";
		row18["icon"] = 5;
		row18["x"] = 5;
		JObject row19 = new JObject();
		row19["id"] = 20;
		row19["type"] = "Icon 7 x5";
		row19["icon"] = 6;
		row19["x"] = 5;

		// Entries follow id order only and are not grouped by icon or count. Icon 5 appears only
		// with x 5.
		JObject rewards = new JObject();
		rewards.Add("reward1", row0);
		rewards.Add("reward2", row1);
		rewards.Add("reward3", row2);
		rewards.Add("reward4", row3);
		rewards.Add("reward5", row4);
		rewards.Add("reward6", row5);
		rewards.Add("reward7", row6);
		rewards.Add("reward8", row7);
		rewards.Add("reward9", row8);
		rewards.Add("reward10", row9);
		rewards.Add("reward11", row10);
		rewards.Add("reward12", row11);
		rewards.Add("reward13", row12);
		rewards.Add("reward14", row13);
		rewards.Add("reward15", row14);
		rewards.Add("reward16", row15);
		rewards.Add("reward17", row16);
		rewards.Add("reward18", row17);
		rewards.Add("reward19", row18);
		rewards.Add("reward20", row19);
		return rewards.ToString();
	}
}

public class SetResolution: MonoBehaviour {
	public int width = 480;
	public int height = 800;
	// Use this for initialization
	void Start () {
		// Destroys only this component, not its GameObject. Unity removes it at the end of the
		// current frame.
		Destroy(this);
	}
}
