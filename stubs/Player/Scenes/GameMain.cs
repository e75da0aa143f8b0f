// Stand-in for the GameMain scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] GameMain()
		{
			return new[] {
				Obj("UI Root (2D)", C("GeneralTop"),
					Obj("TopVeil", C("VeilDialogue")),
					Obj("DramaTheater", C("DramaTheater")).Inactive(),
					Obj("Frame", null,
						Obj("Menu", null, Obj("BackButton", C("GeneralTopBacker"))),
						Obj("Navigation", null, Obj("MarqueeText", C("UILabel", "MarqueeText")))),
					Obj("Tutorial", C("GeneralTopTutorial"), Obj("FX_Thumb", C("ThumbAnimation"))),
					Obj("Main", null, Obj("MainFrame", null), Obj("LoadingTopIndicator", C("ActiveCounter"))),
					Obj("Interceptor", null).Inactive(),
					Obj("Debug", C("GeneralTopDebug")).Inactive())
					// One room prefab per Room value, in its order, each with its room class.
					.With("Rooms",
						Obj("Home", C("GeneralHome")),
						Obj("Garage", C("GeneralGarage")),
						Obj("Zenmaroid", C("GeneralZenmaroid")),
						Obj("Custom", C("GeneralCustom")),
						Obj("UnitList", C("GeneralUnitList")),
						Obj("UnitDetail", C("GeneralUnitDetail")),
						Obj("Consolidate", C("GeneralConsolidate")),
						Obj("Discard", C("GeneralDiscard")),
						Obj("UnitChoice", C("GeneralUnitChoice")),
						Obj("Quest", C("GeneralQuest")),
						Obj("QuestSupporter", C("GeneralQuestSupporter")),
						Obj("QuestReady", C("GeneralQuestReady")),
						Obj("Shop", C("GeneralShop")),
						Obj("LotteryTop", C("GeneralLotteryTop")),
						Obj("LotteryReady", C("GeneralLotteryReady")),
						Obj("Profile", C("GeneralProfile")),
						Obj("ProfEdit", C("GeneralProfEdit")),
						Obj("Option", C("GeneralOption")),
						Obj("FriendTop", C("GeneralFriendTop")),
						Obj("FriendList", C("GeneralFriendList")),
						Obj("UserFind", C("GeneralUserFind")),
						Obj("UserRandom", C("GeneralUserRandom")),
						Obj("MessageList", C("GeneralMessageList")),
						Obj("MessageSend", C("GeneralMessageSend")),
						Obj("Album", C("GeneralAlbum")),
						Obj("AlbumSuit", C("GeneralAlbumSuit")),
						Obj("Mission", C("GeneralMission")),
						Obj("Achievement", C("GeneralTrophy")),
						Obj("Help", C("GeneralHelp")),
						Obj("Invitation", C("GeneralInvitation")),
						Obj("Linkage", C("GeneralLinkage")),
						Obj("Voucher", C("GeneralVoucher")),
						Obj("Terms", C()),
						Obj("Packet", C("GeneralPacket")),
						Obj("Information", C("GeneralInformation")),
						Obj("Review", C("GeneralReview")),
						Obj("Handover", C("GeneralHandover")),
						Obj("QuestEvent", C("GeneralQuestEvent")),
						Obj("Ranking", C("GeneralRanking"))),
			};
		}
	}
}
