/*
 * Shows three deck characters on the home screen and rotates which one is in front. Show waits for
 * status and deck data, builds three Roid children, then fills them with ShowSquadron. centerIndex
 * runs 0 to 5: values 0 to 2 pick within the front three deck positions and 3 to 5 within the back
 * three. GetDisplayPosition maps each child to a slot (0 center, 1 left, 2 right), which
 * RefreshLighting uses for depth and tint and Reposition for place and scale. The CenterIndex
 * setter also stores the value under "focus" in the current room's state parameters.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// ホーム中央のデッキキャラクター表示
/// </summary>
public class GeneralHomeRoids : MonoBehaviour {
    private const float TRANSITION_DURATION = 0.3f;

    public GameObject ZenmaroidPrefab;

    private int centerIndex;

    private PlayerDecks deck;
    private int activeDeck;
    private float transition;
    private int direction;

    public int CenterIndex {
        get { return centerIndex; }
        set {
            centerIndex = value;
            // Writing CenterIndex, not centerIndex, is what updates the stored "focus".
            GeneralTop.Instance.CurrentRoom.StateParams.SetKey("focus", value);
        }
    }


    /// <summary>
    /// 表示する
    /// </summary>
    public void Show() {
        StartCoroutine(_Show());
    }

    private IEnumerator _Show() {
        var status = new PlayerStatus(true);
        deck = new PlayerDecks(true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        BuildChilds();

        activeDeck = (int)status["active_deck"];
        // active_deck is zero-based; deck 2 shows as "デッキ03".
        transform.Find("DeckIndex/Label").GetComponent<UILabel>().text = string.Format("デッキ{0:00}", activeDeck + 1);
        ShowSquadron();
    }

    private void BuildChilds() {
        for(int i = 0; i < 3; i++) {
            GameObject go = Instantiate(ZenmaroidPrefab) as GameObject;
            GameObject container = go.transform.Find("Container").gameObject;
            go.SetParentEx(gameObject, false);
            // The "Roid" + i name is parsed by OnZenmaroidClick to get the slot index.
            go.transform.name = "Roid" + i;
			
			//初期の位置と大きさはGeneralHome.prefabで設定している
            go.SetLayerRecursive(0);//右、中、左ずれで一時的に使うと重なって見えてしまう

            // 土台（SDキャラプレフィブを仕込む）
            GameObject islandGo = Instantiate(transform.Find("ZenmaroidIsland").gameObject) as GameObject;
            islandGo.SetParentEx(container, false);
            islandGo.transform.localPosition = new Vector3(20, -190, 0);
            islandGo.SetActive(true);

            // コライダーを仕込む
            container.AddComponent<BoxCollider>();
            // The 300 by 360 collider is the tap and drag area for the added UIButton and
            // RoidDrag.
            container.GetComponent<BoxCollider>().size = new Vector3(300, 360, 0);
            container.AddComponent<UIButton>().onClick.Add(new EventDelegate(OnZenmaroidClick));
            container.AddComponent<RoidDrag>();
        }

        // リーダーマークをRoid0に継承
        Transform leaderMark = transform.Find("LeaderMark");
        // The leader mark is moved inside Roid0's container so it follows that character.
        leaderMark.SetParentEx(transform.Find("Roid0/Container"), false);
        leaderMark.GetComponent<UIRect>().AnchorCornered(leaderMark.parent, UIAnchor.Side.BottomLeft, 150, 30);
    }

    public void OnZenmaroidClick() {
        ManagerSFX.Play(DataSFX.content.s01_btn);

        int position = int.Parse(UIButton.current.transform.parent.name.Replace("Roid", string.Empty));
        // In the back group the index is offset by 3: Roid1 with centerIndex 4 opens position 4.
        position += centerIndex >= 3 ? 3 : 0;

        GeneralTop.Backer.PushBackHistory();
        GeneralTop.Instance.ChangeRoom(Room.Zenmaroid,
			"deck", activeDeck,
			"position", position
		);
    }

    /// <summary>
    /// 左右ボタン
    /// </summary>
    public void OnRotationClick() {
        ManagerSFX.Play(DataSFX.content.s01_btn);

        // The left arrow steps +1 and any other button -1.
        int direction = UIButton.current.name == "NavigationArrowLeft" ? 1 : -1;
        RotateDeck(direction);
    }

    /// <summary>
    /// 前衛後衛切り替えボタン
    /// </summary>
    public void OnSquadronChangeClick() {
        ManagerSFX.Play(DataSFX.content.s01_btn);

        // Switching groups always resets focus to the group's first index, 0 or 3.
        CenterIndex = (centerIndex >= 3 ? 0 : 3);
        ShowSquadron();
    }

    private void Update() {
    }

    private void ShowSquadron() {
        transition = 0;

        int position = centerIndex >= 3 ? 3 : 0;
        for(int i = 0; i < 3; i++) {
            var zenmaroid = deck.GetZenmaroid(activeDeck, position + i);
            transform.Find("Roid" + i).GetComponent<ZenmaroidOverall>().replaceAll(zenmaroid);
        }

        // Only the front group shows the leader mark.
        transform.Find("Roid0/Container/LeaderMark").gameObject.SetActive(centerIndex < 3);
        RefreshLighting();
        Reposition();
        // The Changer sprite is flipped while the back group is shown.
        transform.Find("Changer").GetComponent<UIBasicSprite>().flip = (UIBasicSprite.Flip)(centerIndex >= 3 ? 1 : 0);
    }

    private void RotateDeck(int direction) {
        this.direction = direction;

        // group is 0 or 3. With centerIndex 5 and direction +1: 6, then (6 + 3) % 3 + 3 = 3, so
        // rotation wraps within the group.
        int group = centerIndex / 3 * 3;
        CenterIndex += direction;
        CenterIndex = (centerIndex + 3) % 3 + group;

        RefreshLighting();
        transition = TRANSITION_DURATION;
    }

    /// <summary>
    /// 明暗をidに従って表示する
    /// </summary>
    private void RefreshLighting() {
        for(int i = 0; i < 3; i++) {
            var roid = transform.Find("Roid" + i);
            int index = GetDisplayPosition(i);
            // Depth is 3 for the center slot and 2 or 1 for the sides, so the center draws on top.
            roid.GetComponent<UIPanel>().depth = -index + 3;
            roid.gameObject.SetColorRecursive(index == 0 ? Color.white : Color.gray);
        }
    }

    private void Reposition() {
        Vector2[] POSITIONS = new Vector2[] {
            new Vector2(0, 0),
            new Vector2(-200, 140),
            new Vector2(200, 140)
        };
        float[] SCALES = new float[] { 0.9f, 0.6f, 0.6f };

        for(int id = 0; id < 3; id++) {
            var roid = transform.Find("Roid" + id);

            int position = GetDisplayPosition(id);
            // ratio is 0 when a transition starts and 1 when transition reaches 0.
            float ratio = (TRANSITION_DURATION - transition) / TRANSITION_DURATION;
            // from is the slot the character held before the last rotation.
            int from = (position + direction + 3) % 3;

            float x = Mathf.Lerp(POSITIONS[from].x, POSITIONS[position].x, ratio);
            float y = Mathf.Lerp(POSITIONS[from].y, POSITIONS[position].y, ratio);
            float scale = Mathf.Lerp(SCALES[from], SCALES[position], ratio);

            roid.localPosition = new Vector3(x, y, 0);
            roid.localScale = new Vector3(scale, scale, 1);
        }
    }

    private int GetDisplayPosition(int index) {
        // Adding 6 keeps the sum positive for centerIndex up to 5: index 1 with centerIndex 4
        // gives (1 - 4 + 6) % 3 = 0, the center.
        return (index - centerIndex + 6) % 3;
    }
}
