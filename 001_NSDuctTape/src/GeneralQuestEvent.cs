/*
 * Fills the event quest page from the "event" entry of the quest group data and the prize list
 * path, after both downloads finish. If there is no event entry, it asks to change to the Quest
 * room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralQuestEvent : GeneralRoom {
	
	private IEnumerator Start()
    {
        ResourcePaths paths = new ResourcePaths();
        QuestGroups api = new QuestGroups(true);

        yield return StartCoroutine(ServerData.WaitForDownloads());

        FuzzyValue data = api["event"];
        if (!data)
        {
            GeneralTop.Instance.ChangeRoom(Room.Quest);
        }

        transform.Find("Left").GetComponent<LateTexture>().Path = data["title"];
        transform.Find("Right/Plate/Point/Value/Label").GetComponent<UILabel>().text = data["point"];

        transform.Find("Right/Plate/Rewards").GetComponent<LateTexture>().Path = data["ground"];
        transform.Find("Right/Plate/Rewards/Caption").GetComponent<LateTexture>().Path = paths["prize_list"];
        transform.Find("Right/Plate/Rewards/Explain").GetComponent<UILabel>().text = data["reward_explain"];
        transform.Find("Right/Plate/Rewards/Content").GetComponent<QuestEventRewards>().SetRewards(data["rewards"]);
    }

    /// <summary>
    /// Pops the history entry that GeneralQuest pushed before opening this room. It then reopens
    /// Quest on tab 1 with group "special:event", which GeneralQuest's Start passes to ShowQuests.
    /// </summary>
    public void GoOffClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PopBackHistory();
        GeneralTop.Instance.ChangeRoom(Room.Quest, "tab", 1, "group", "special:event");
    }
}
