/*
 * Static helpers shared by the game's scripts. They shuffle arrays, take the first non-null
 * element out of a list, check JSON tokens for emptiness and pick a random digit. They also tween
 * and delay through HOTween and coroutines, clear and re-lay NGUI lists, and turn text into an
 * ASCII slug.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Helper : MonoBehaviour
{
    /// <summary>
    /// Shuffles the array in place with 100 Fisher–Yates passes and returns the same array typed as
    /// object. In one pass with t = 3, r is drawn from 0 to 2, because Unity's integer Random.Range
    /// excludes the top, and list[r] swaps with list[2].
    /// </summary>
    public static object ShuffleValueArray<T>(T[] list)
    {
        for(int i=0; i<100; i++)
        {
            for (var t = list.Length; t > 0; t--)
            {
                var r = Random.Range(0, t);
                var tmp = list[r];
                list[r] = list[t - 1];
                list[t - 1] = tmp;
            }
        }
        return list;
    }

    /// <summary>
    /// Removes elements at pos until a non-null one appears and returns it; it returns null for a
    /// null or exhausted list. pos must stay below the count, or the indexer throws.
    /// </summary>
    public static JToken ShiftFirstLineTypeJToken(List<JToken> list, int pos)
    {
        if (list == null)
            return null;

        while (true)
        {
            if (list.Count <= 0)
                return null;

            var el = list[pos];
            list.RemoveAt(pos);
            if (el != null)
                return el;
        }
    }

    /// <summary>
    /// Same as above, but always takes from the front.
    /// </summary>
    public static string ShiftFirstLineTypeInt(List<string> list)
    {
        if (list == null)
            return null;

        while (true)
        {
            if (list.Count <= 0)
                return null;

            var el = list[0];
            list.RemoveAt(0);
            if (el != null)
                return el;
        }
    }

    /// <summary>
    /// True for null, JSON null, an empty array or object, or a whitespace-only string. Numbers and
    /// booleans are never empty, so a "cancelled": true entry counts as set.
    /// </summary>
    public static bool JTokenIsNullOrEmpty(JToken token)
    {
        return (token == null) ||
               (token.Type == JTokenType.Array && !token.HasValues) ||
               (token.Type == JTokenType.Object && !token.HasValues) ||
               (token.Type == JTokenType.String && token.ToString().Trim() == String.Empty) ||
               (token.Type == JTokenType.Null);
    }

    /// <summary>
    /// Picks one character of chars at random and parses it, so chars must hold only digits. With
    /// "012346" the result is 0 to 4 or 6.
    /// </summary>
    public static int RandomPos(String chars = "0123456")
    {
        var pos = new string(Enumerable.Repeat(chars, 1)
            .Select(s => s[Random.Range(0, s.Length)]).ToArray());
        return int.Parse(pos);
    }

    public static void TweenMove(Transform tr, Vector3 pos1, Vector3 pos2, float time)
    {
        // Snaps to pos1 first, so the tween always starts from there.
        tr.localPosition = pos1;
        var tweenParms = new TweenParms()
            .Prop("localPosition", pos2)
            .Ease(EaseType.EaseInOutSine);
        HOTween.To(tr, time, tweenParms);
    }

    /// <summary>
    /// Run it with StartCoroutine; callback fires after dTime seconds unless the coroutine is
    /// stopped first.
    /// </summary>
    public static IEnumerator DelayAction(float dTime, Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    public static void DestroyAllGameObjectChild(GameObject go)
    {
        if (go == null)
            return;

        var tlen = go.transform.childCount;
        // DestroyImmediate removes the child at once and the later children shift down. So index 0
        // is destroyed childCount times, with the count read before the loop.
        for (var i = 0; i < tlen; i++)
            DestroyImmediate(go.transform.GetChild(0).gameObject);

        // Also removes one active object that has Unity's default name for new GameObject(), such
        // as the page placeholder that HistoryInit.Init creates.
        DestroyImmediate(GameObject.Find("New Game Object"));
    }

    public static void ResetPositionGrid(GameObject grid, GameObject scroll)
    {
        if (grid == null || scroll == null)
            return;

        grid.GetComponent<UIGrid>().Reposition();
        scroll.GetComponent<UIScrollView>().ResetPosition();
    }

    public static string FriendlyString(String str)
    {
        var friendlyMap = new[]{
            "á", "Á", "ó", "Ó", "é", "É", "ú", "Ú", "í", "Í", "ý", "Ý", "à", "À", "ò", "Ò", "è", "È", "ù", "Ù",
            "ì", "Ì", "ỳ", "Ỳ", "ả", "Ả", "ỏ", "Ỏ", "ẻ", "Ẻ", "ủ", "Ủ", "ỉ", "Ỉ", "ỷ", "Ỷ", "ã", "Ã", "õ", "Õ", "ẽ",
            "Ẽ", "ũ", "Ũ", "ĩ", "Ĩ", "ỹ", "Ỹ", "ạ", "Ạ", "ọ", "Ọ", "ẹ", "Ẹ", "ụ", "Ụ", "ị", "Ị", "ỵ", "Ỵ", "â", "Â",
            "ô", "Ô", "ê", "Ê", "ư", "Ư", "ấ", "Ấ", "ố", "Ố", "ế", "Ế", "ứ", "Ứ", "ầ", "Ầ", "ồ", "Ồ", "ề", "Ề", "ừ",
            "Ừ", "ẩ", "Ẩ", "ổ", "Ổ", "ể", "Ể", "ử", "Ử", "ẫ", "Ẫ", "ỗ", "Ỗ", "ễ", "Ễ", "ữ", "Ữ", "ậ", "Ậ", "ộ", "Ộ",
            "ệ", "Ệ", "ự", "Ự", "ă", "Ă", "ơ", "Ơ", "ắ", "Ắ", "ớ", "Ớ", "ằ", "Ằ", "ờ", "Ờ", "ẳ", "Ẳ", "ở", "Ở", "ẵ",
            "Ẵ", "ỡ", "Ỡ", "ặ", "Ặ", "ợ", "Ợ"
        };
        var replaceMap = new[]{
            "a", "A", "o", "O", "e", "E", "u", "U", "i", "I", "y", "Y", "a", "A", "o", "O", "e",
            "E", "u", "U", "i", "I", "y", "Y", "a", "A", "o", "O", "e", "E", "u", "U", "i", "I", "y", "Y", "a", "A",
            "o", "O", "e", "E", "u", "U", "i", "I", "y", "Y", "a", "A", "o", "O", "e", "E", "u", "U", "i", "I", "y",
            "Y", "a", "A", "o", "O", "e", "E", "u", "U", "a", "A", "o", "O", "e", "E", "u", "U", "a", "A", "o", "O",
            "e", "E", "u", "U", "a", "A", "o", "O", "e", "E", "u", "U", "a", "A", "o", "O", "e", "E", "u", "U", "a",
            "A", "o", "O", "e", "E", "u", "U", "a", "A", "o", "O", "a", "A", "o", "O", "a", "A", "o", "O", "a", "A",
            "o", "O", "a", "A", "o", "O", "a", "A", "o", "O"
        };

        // Makes a slug in three steps. Whitespace runs become one hyphen. Accented vowels map to
        // their base letter by index into the two parallel arrays. Anything outside ASCII letters,
        // digits and hyphen is then dropped, so "Xin  chào" becomes "Xin-chào" and then
        // "Xin-chao".
        str = System.Text.RegularExpressions.Regex.Replace(str.Trim(), @"[\s]+", "-");
        for (int i = 0; i < friendlyMap.Length; i++)
        {
            str = str.Replace(friendlyMap[i], replaceMap[i]);
        }

        return System.Text.RegularExpressions.Regex.Replace(str, @"[^0-9a-zA-Z-]+", String.Empty);
    }
}
