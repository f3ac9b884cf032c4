/*
 * Debug panel that lists nearby places from Data.getNearPlaces. getPlaces_gp only fills
 * PlacesString, and Update copies it into the text field every frame, so the list shows on the
 * next frame.
 */
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class DebugScriptGPS : MonoBehaviour
{
    //レイヤー参照
    [SerializeField] private GameObject GPSMenuObj;                 //メニューオブジェクト

    //スクリプト参照
    [SerializeField] private GetGPS GetGPS;

    //表示参照
    [SerializeField] private Text PlacesText;


    //内容データ
    private string PlacesString = string.Empty;             //自分の現在のいる場所/店情報などなどテキスト


    public void openGPSMenu()
    {
        GPSMenuObj.SetActive(true);
    }

    public void closeGPSMenu()
    {
        GPSMenuObj.SetActive(false);
    }

    void Update()
    {
        //データを表示
        if ((PlacesString != null) && !PlacesString.Equals(string.Empty))
        {
            PlacesText.text = PlacesString;
        }
        else
        {
            // A null or empty PlacesString shows the not-yet-fetched placeholder.
            PlacesText.text = "未取得";
        }
    }


    //ボタンアクション用
    public void getPlaces_gp()
    {
        // Places are fetched with argument 0f; each becomes one line with its name, category IDs
        // and likelihood as a percent.
        Place[] placearray = Data.getNearPlaces(0f);

        string placeString = string.Empty;
        foreach (Place info in placearray)
        {
            //15パーセント未満の確率は色を変える
            if (info.Likelihood < 0.15f)
            {
                // A likelihood below 0.15 wraps the line in a rich text colour tag; 0.1 shows as
                // 10% in that colour.
                placeString += "<color=#7f7fff>";
            }

            placeString += info.name + "(ID:" + getPlaceID_byPlace(info) + " 確率:" + (info.Likelihood * 100f) + "%)";
            
            if (info.Likelihood < 0.15f)
            {
                placeString += "</color>";
            }
            placeString += "\n";
        }
        // With no places the string stays empty, and a no-match message is shown instead.
        if (placeString.Equals(string.Empty))
        {
            PlacesString = "該当なし";
        }
        else
        {
            PlacesString = placeString;
        }
    }


    //プレイスデータから店カテゴリ(複数存在する)を抽出
    private string getPlaceID_byPlace(Place place)
    {
        // Joins Types with commas, so {5, 12} gives "5,12"; null or empty Types gives an empty
        // string.
        string returnstring = string.Empty;
        if (place != null && place.Types != null && 0 < place.Types.Length)
        {
            foreach (int PlaceID in place.Types)
            {
                if(returnstring.Equals(string.Empty))
                {
                    returnstring = PlaceID.ToString();
                }
                else
				{
                    returnstring = returnstring + "," + PlaceID;
				}
            }
        }

        return returnstring;
    }
}
