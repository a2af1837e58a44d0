/*
 * Draws a multi-digit number on the GUI camera as a row of textured quads, each showing one cell
 * of a digit sheet in a shared texture. setGUICamera must run first, because create parents the
 * counter under the camera that the stored guiScript returns, and every quad is made through
 * guiScript. create builds a CounterData holding the digit quads under one body object,
 * setFootUnit optionally adds a unit quad, count then picks each quad's texture cell and hides
 * unused digits, and destroy removes the objects. Per-counter state lives in CounterData, while
 * guiScript is shared by every counter.
 */
using UnityEngine;

// -----------------------------------------------------------------------------
//!< カウンターデータ
//!< Counter data
// -----------------------------------------------------------------------------
public class CounterData
{
    public Texture2D texBase;
    public GameObject bodyModel;
    public GameObject[] numModels;
    public GameObject footUnitModel;
    public int numLength;
    public int textureLocH;		//!< テクスチャ内での数字の横数。 The number of numbers in the texture
    public int textureLocV;		//!< 同・縦数。 The Same and the vertical number
    public Rect texRect;		//!< [1pixel]
    /// <summary>
    /// Position of the digit sheet and the size of one cell, as fractions of texBase's size; create
    /// fills it and count reads it to pick a cell.
    /// </summary>
    public Rect texOffset;		//!< [0.0-1.0]
    /// <summary>
    /// Offset from the first digit quad to the unit quad, set by setFootUnit; count adds it to the
    /// last visible digit's position so the unit follows the end of the number.
    /// </summary>
    public Vector3 unitAddPos;	//!< [1pixel]

};

// -----------------------------------------------------------------------------
//!< <summary>
//!< カウンターGUI
//!< Counter GUI
//!< </summary>
// -----------------------------------------------------------------------------
public class CounterGUI : MonoBehaviour
{
    /// <summary>
    /// Shared by all counters and null until setGUICamera runs, so create and setFootUnit depend on
    /// that call having been made.
    /// </summary>
    private static UsrGUIScript guiScript;

    public static void setGUICamera(UsrGUIScript _guiScript, Camera camera)
    {
        guiScript = _guiScript;
        guiScript.usrSetupGUI(camera);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< カウンター作成
    //!< Create the counter：Function to create the counter
    //!< </summary>
    //!< <param name="pos">位置。 pos：Position</param>
    //!< <param name="size">標準サイズ。 size：Standard size</param>
    //!< <param name="length">長桁数。 length：Long digits</param>
    //!< <param name="intervalX">数字の半角。 intervalX：Half corner of the figure</param>
    //!< <param name="textureRect">テクスチャー矩形。 textureRect：Texture Rectangle</param>
    //!< <param name="locH">横数。数字が横にいくつあるか。 locH：The size of the Rectangle. how many numbers are there for numbers to sideways</param>
    // -----------------------------------------------------------------------------
    public static CounterData create(Vector3 pos, Vector2 size, int length, float intervalX, Rect textureRect, int locH)
    {
        CounterData counterData = new CounterData();
        counterData.texBase = R.textureGameUI;
        counterData.numLength = length;
        counterData.texRect = textureRect;
        counterData.textureLocH = locH;
        // Rows needed to hold ten digits: locH 5 gives 2, locH 4 gives 3 (2.5 rounded up).
        int locV = Mathf.CeilToInt(10.0f / locH);	//!< 数字１０個あるので。 There are ten numbers.
        // One cell in pixels, then turned into fractions of the texture; e.g. a 320-pixel-wide
        // rect with locH 5 gives 64-pixel cells, which is 0.0625 of a 1024-pixel-wide texture.
        counterData.texOffset = new Rect(textureRect.x, textureRect.y, textureRect.width / locH, textureRect.height / locV);
        counterData.texOffset.x /= counterData.texBase.width;
        counterData.texOffset.y /= counterData.texBase.height;
        counterData.texOffset.width /= counterData.texBase.width;
        counterData.texOffset.height /= counterData.texBase.height;
        counterData.textureLocV = locV;

        counterData.bodyModel = new GameObject();
        counterData.bodyModel.name = "counter";
        counterData.bodyModel.layer = 5;
        counterData.bodyModel.transform.parent = guiScript.getCam().transform;

        counterData.numModels = new GameObject[length];
        // Digits step right by intervalX from pos, index 0 being the leftmost.
        for (int i = 0; i < length; i++)
        {
            Vector3 p = new Vector3(pos.x + i * intervalX, pos.y, pos.z);
            GameObject m = guiScript.usrSetPlane(p, 0.0f, new Rect(0, 0, size.x, size.y), counterData.texBase, true);
            // Texture scale is set to a single cell so only one digit shows; count chooses which
            // cell through the offset.
            m.renderer.material.mainTextureScale = new Vector2(counterData.texOffset.width, counterData.texOffset.height);
            m.name = "num" + i;
            counterData.numModels[i] = m;
        }

        // The body takes the first digit's position before the digits are reparented; reparenting
        // keeps world positions, so moving the Transform from getTransform moves the whole row.
        counterData.bodyModel.transform.position = counterData.numModels[0].transform.position;
        for (int i = 0; i < length; i++)
        {
            counterData.numModels[i].transform.parent = counterData.bodyModel.transform;
        }

        // Stays null unless setFootUnit is called, in which case count skips moving the unit.
        counterData.footUnitModel = null;

        return counterData;
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< 単位設定
    //!< Unit setting
    //!< </summary>
    //!< <param name="data">カウンターデータ。 data：Counter data</param>
    //!< <param name="pos">位置。 pos：Position</param>
    //!< <param name="size">サイズ。 size：Size</param>
    //!< <param name="textureRect">テクスチャ矩形。 textureRect：texture Rectangle</param>
    // -----------------------------------------------------------------------------
    public static void setFootUnit(CounterData data, Vector3 pos, Vector2 size, Rect textureRect)
    {
        // Must follow create, since it reads bodyModel and numModels[0].
        data.footUnitModel = guiScript.usrSetPlane(Vector3.zero, 0.0f, textureRect, data.texBase, true);
        data.footUnitModel.name = "unit";
        data.footUnitModel.transform.position = data.bodyModel.transform.position;
        Vector3 scale = data.footUnitModel.transform.localScale;
        // Rescales the quad from the texture rect's size to size; e.g. rect width 80 with size.x
        // 40 halves the x scale.
        scale.x *= size.x / textureRect.width;
        scale.y *= size.y / textureRect.height;
        data.footUnitModel.transform.localScale = scale;
        data.footUnitModel.transform.parent = data.bodyModel.transform;
        data.unitAddPos = guiScript.usrGetPlanePos(pos) - data.numModels[0].transform.position;
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< カウント
    //!< Count
    //!< </summary>
    //!< <param name="data">カウンターデータ。 data：Counter data</param>
    //!< <param name="num">ナンバー。 num：Number</param>
    // -----------------------------------------------------------------------------
    public static void count(CounterData data, int num)
    {
        // Decimal text of num, e.g. -42 becomes "-42", whose sign is drawn from cell 11.
        string numStr = string.Empty + num;
        count(data, numStr);
    }
    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< カウント
    //!< Count
    //!< </summary>
    //!< <param name="data">カウンターデータ。 data：Counter data</param>
    //!< <param name="str">文字列。 str：string</param>
    // -----------------------------------------------------------------------------
    public static void count(CounterData data, string str)
    {
        // Characters fill quads from the left, so the number is left aligned; str must not be
        // longer than numLength or numModels is indexed past its end.
        for (int i = 0; i < str.Length; i++)
        {
            string ch = str.Substring(i, 1);
            int fig;
            if (ch == "+")
            {
                fig = 10;
            }
            else if (ch == "-")
            {
                fig = 11;
            }
            else
            {
                // Any character other than a digit, '+' or '-' makes int.Parse throw.
                fig = int.Parse(ch);
            }
            // Cells run across and then down the sheet; e.g. with locH 5, fig 7 is column 2, row
            // 1.
            int locX = fig % data.textureLocH;
            int locY = fig / data.textureLocH;
            locY = data.textureLocV - 1 - locY;

            // The two flips cancel: textureLocV - locY equals row + 1, so v = 1 - (texOffset.y +
            // height * (row + 1)), turning the top-down pixel row into a bottom-up UV offset; with
            // locV 2, fig 7 gets 1 - offY - 2h.
            Vector2 texPos = new Vector2(data.texOffset.x + data.texOffset.width * locX, 1.0f - (data.texOffset.y + data.texOffset.height * (data.textureLocV - locY)));
            data.numModels[i].renderer.material.mainTextureOffset = texPos;
            data.numModels[i].renderer.enabled = true;
        }
        // Quads past the string's length are hidden, so a shorter number leaves no stale digits
        // from an earlier call.
        for (int i = str.Length; i < data.numLength; i++)
        {
            data.numModels[i].renderer.enabled = false;
        }

        if (data.footUnitModel != null)
        {
            // Uses the last shown digit, so str must not be empty while a unit is set.
            data.footUnitModel.transform.position = data.numModels[str.Length - 1].transform.position + data.unitAddPos;
        }
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< トランスフォームの取得
    //!< Get transform
    //!< </summary>
    //!< <param name="data">カウンターデータ。 data：Counter data</param>
    // -----------------------------------------------------------------------------
    public static Transform getTransform(CounterData data)
    {
        return data.bodyModel.transform;
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< オブジェクト削除
    //!< Delete Object
    //!< </summary>
    //!< <param name="datas">カウンターデータ。 datas：Counter data</param>
    // -----------------------------------------------------------------------------
    public static void destroy(params CounterData[] datas)
    {
        // Null entries are skipped, so counters that were never created can be passed.
        for (int i = 0; i < datas.Length; i++)
        {
            CounterData data = datas[i];
            if (data == null)
            {
                continue;
            }
            for (int j = 0; j < data.numLength; j++)
            {
                // Unity's Destroy takes effect after the current frame's update; the field is
                // cleared now so the data no longer refers to the object.
                Destroy(data.numModels[j]);
                data.numModels[j] = null;
            }
            if (data.footUnitModel != null)
            {
                Destroy(data.footUnitModel);
                data.footUnitModel = null;
            }
            Destroy(data.bodyModel);
            data.bodyModel = null;
        }
    }

};
