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
					Obj("Frame", null, B("DebugButton"),
						// The side buttons (found by path by the tutorial cursor) and the status plates (their values are set before any frame of theirs runs).
						Obj("Menu", null, Obj("BackButton", C("GeneralTopBacker")), Obj("Menus", null, SideButtons())),
						Obj("Navigation", null, Obj("MarqueeText", C("UILabel", "MarqueeText"))),
						Obj("Status", null, Obj("Params", null, Obj("FourParams", null,
							Obj("Gold", C("SymbolizedParam")), Obj("Lot1pt", C("SymbolizedParam")), Obj("Lot4pt", C("SymbolizedParam")), Obj("Coin", C("SymbolizedParam")))))),
					Obj("Tutorial", C("GeneralTopTutorial"), Obj("FX_Thumb", C("ThumbAnimation"))).Inactive(),
					Obj("Main", null, Obj("MainFrame", null), Obj("LoadingTopIndicator", C("ActiveCounter"))),
					Obj("Interceptor", null).Inactive(),
					// The debug panel (a popup template): its buttons are told apart by name.
					Obj("Debug", C("GeneralTopDebug"), Obj("Message", C("UILabel")), Obj("ResetCache", C("UIButton")), Obj("MemoryCheck", C("UIButton")),
						Obj("NotifyCheck", C("UIButton")), Obj("Tutorial1", C("UIButton")), Obj("Tutorial2", C("UIButton")), Obj("Prologue", C("UIButton")),
						Obj("Epilogue", C("UIButton")), Obj("DramaCheck", C("UIButton"), Obj("InputField", C("UIInput"))), Obj("Something", C("UIButton"))).Inactive())
					// One room prefab per Room value, in its order, each with its room class.
					.With("Rooms",
						HomeRoom(),
						Obj("Garage", C("GeneralGarage"), Obj("Deck", null, B("ChangeSwitch")), B("Menu0"), B("Menu1"), B("Menu2"), B("Menu3"), B("Menu4")).With("DeckPrefab", DeckPrefab("DeckPrefab")),
						// The unit rooms and their prefabs: Scenes/Consolidation.cs.
						ZenmaroidRoom(), CustomRoom(), UnitListRoom(), UnitDetailRoom(), ConsolidateRoom(), DiscardRoom(), UnitChoiceRoom(),
						QuestRoom(),
						QuestSupporterRoom(),
						QuestReadyRoom(),
						// The shop and lottery rooms: Scenes/Lottery.cs.
						ShopRoom(), LotteryTopRoom(), LotteryReadyRoom(),
						// One button set per relationship; the code turns on the one that applies.
						Obj("Profile", C("GeneralProfile"), Obj("plate", null, Obj("button_sys", null, Obj("type1", null, B("send"), B("remove")).Inactive(),
							Obj("type2", null, B("send"), B("cancel")).Inactive(), Obj("type3", null, B("send"), B("accept"), B("reject")).Inactive(),
							Obj("type4", null, B("send"), B("request")).Inactive(), Obj("type5", null, B("edit")).Inactive())),
							// The popup when the friend list is full (a template), and the button that shows it in place.
							Obj("no_space", null, B("bt1"), B("bt2")).Inactive(), B("no_space_open")),
						Obj("ProfEdit", C("GeneralProfEdit"), Obj("nickname", C("ImeInput"), Obj("nicknameLabel", C("UILabel")), B("ok")),
							Obj("profcomment", C("ImeInput"), Obj("profcommentLabel", C("UILabel")), B("ok"))),
						Obj("Option", C("GeneralOption"), Obj("Slider_bgm", C("UISlider")), Obj("Slider_se", C("UISlider")), Obj("Slider_voice", C("UISlider")),
							Obj("bgm_add", null), Obj("bgm_sub", null), Obj("se_add", null), Obj("se_sub", null), Obj("voice_add", null), Obj("voice_sub", null),
							Obj("stamina_sw", null), Obj("quest_sw", null), Obj("target_sw", null), Obj("friend_sw", null), Obj("drama_sw", null),
							Obj("comment_stamina", null), Obj("comment_quest", null), Obj("comment_target", null), Obj("comment_friend", null), Obj("comment_drama", null))
							.On("Slider_bgm", "onChange", "bgm_OnValueChange").On("Slider_se", "onChange", "se_OnValueChange").On("Slider_voice", "onChange", "voice_OnValueChange"),
						Obj("FriendTop", C("GeneralFriendTop"), Buttons("menu", 5)),
						Obj("FriendList", C("GeneralFriendList")).With("FriendListPrefab", UserListPrefab()),
						// The ID input's onChange checks what was typed.
						Obj("UserFind", C("GeneralUserFind"), Obj("idFind", null, Obj("input", C("UIInput"), Obj("Label", C("UILabel"))), Obj("fBt1", C("UIButton"))), Obj("randomFind", null, B("fBt2")))
							.On("idFind/input", "onChange", "idInputChk")
							.With("idFindPrefab", Obj("Entry", C("UserEntry")).With("UnitPrefab", Thumbnail())),
						Obj("UserRandom", C("GeneralUserRandom"), B("ReFind")).With("randomFindPrefab", UserListPrefab()),
						Obj("MessageList", C("GeneralMessageList")).With("meswindowPrefab", MessageWindow()),
						Obj("MessageSend", C("GeneralMessageSend"), Obj("sendWindow", null, B("send"))).With("meswindowPrefab", MessageWindow()),
						Obj("Album", C("GeneralAlbum"), Obj("AlbumPage", null, B("BtFront"), B("BtLeft"), B("BtRight"), B("BtEnd")), Obj("AlbumCategory", null)).With("TabsPrefab", TabBar()).With("AlbumPrefab", Thumbnail()),
						Obj("AlbumSuit", C("GeneralAlbumSuit"), B("unit_popup"), B("Skill")),
						Obj("Mission", C("GeneralMission")).With("TabsPrefab", TabBar()),
						Obj("Achievement", C("GeneralTrophy")),
						Obj("Help", C("GeneralHelp"), Obj("ScrollView", null, Obj("HelpformH", null).Inactive(), Obj("HelpformS", null).Inactive())),
						Obj("Invitation", C("GeneralInvitation"), B("twitter"), B("line"), B("facebook"), B("mail")),
						Obj("Linkage", C("GeneralLinkage")),
						Obj("Voucher", C("GeneralVoucher"), Obj("Input", C("UIInput"), Obj("Label", C("UILabel"))), Obj("Submit", C("UIButton"))),
						Obj("Terms", C()),
						Obj("Packet", C("GeneralPacket"), B("AllGet"), Obj("ScrollView", null, Obj("Grid", null, Obj("PacketForm", C("PacketEntry")).With("ThumbnailPrefab", Thumbnail()).Inactive()))),
						// A row's tap fills the hidden AnnounceBody and pops up a copy of it (its announcepopup reads the body's label by path).
						Obj("Information", C("GeneralInformation"), Obj("panelInfoOsirase", C("AnnounceList"), Obj("ScrollView", null, Obj("Grid", null, B("announcekoumokuform").Inactive(),
								Obj("AnnounceBody", C("announcepopup"), Obj("LabelTitle", C("UILabel")), Obj("Scroll View", null, Obj("LabelAnnounce", C("UILabel")))).Inactive()))), B("osirase_koumoku"),
							Obj("panelInfoPlay", C("HistoryList"), Obj("ScrollView2", null, Obj("Grid", null, Obj("historykoumokuform", null).Inactive())))).With("TabsPrefab", TabBar()),
						Obj("Review", C("GeneralReview")),
						Obj("Handover", C("GeneralHandover"), Obj("Container", null, Obj("Input", C("UIInput"), Obj("Label", C("UILabel"))))),
						QuestEventRoom(),
						Obj("Ranking", C("GeneralRanking"), Obj("Rewards", C("RankingRewardsPopup")).Inactive()).With("TabPrefab", TabBar()).With("ListPrefab", UserListPrefab())),
			};
		}

		// ---- the social and information rooms' prefabs ----
		static SceneObject UserListPrefab()
		{
			return Obj("List", C("UserList")).With("EntryPrefab", Obj("Entry", C("UserEntry"), B("Info")).With("UnitPrefab", Thumbnail())).With("SwitchPrefab", Obj("Switch", C("ListSwitch")));
		}
		static SceneObject MessageWindow() { return Obj("DelMessageList", C("DelMessageList")).With("mesformPrefab", Obj("Form", C("DelMessageForm"), B("delete"), B("messageBt"))); }

		static SceneObject[] SideButtons() { return Buttons("MenuButton", 5); }
		// A button that the scene wires to a handler (the player's `click PATH Component.Method` names it).
		static SceneObject B(string name, params SceneObject[] children) { return Obj(name, C("UIButton"), children); }
		static SceneObject[] Buttons(string name, int n)
		{
			SceneObject[] r = new SceneObject[n];
			for (int i = 0; i < n; i++) r[i] = Obj(name + i, C("UIButton"));
			return r;
		}
		// DeckDisplayer's prefab: its Switch buttons step through the decks by name ("Next" or not).
		static SceneObject DeckPrefab(string name) { return Obj(name, C("DeckDisplayer"), Obj("Switch", null, B("Prev"), B("Next")), B("Skill"), B("Arms")).With("ArmsPrefab", ArmsView()); }
		// The arms popup: three bars of three arm slots and a face each (QuestArmsView's lists are its own objects).
		static SceneObject ArmsView()
		{
			SceneObject v = Obj("ArmsView", C("QuestArmsView"));
			SceneObject[] bars = new SceneObject[3];
			for (int i = 0; i < 9; i++) v.Ref("armList", "bar" + i / 3 + "/arm" + i % 3);
			for (int q = 0; q < 3; q++) { bars[q] = Obj("bar" + q, null, Obj("arm0", null, QN("goBulletNum", 2)), Obj("arm1", null, QN("goBulletNum", 2)), Obj("arm2", null, QN("goBulletNum", 2))); v.Ref("goFace", "bar" + q + "/face"); }
			v.Children = bars;
			return v;
		}

		// ---- the Home room's prefab ----
		static SceneObject Label(string text = "") { return Obj("Label", C("UILabel")).Set("mText", text); }
		static SceneObject HomeRoom()
		{
			return Obj("Home", C("GeneralHome"),
				Obj("LeftMenus", C("GeneralHomeLeft"),
					Obj("Menu0", C("UI2DSprite", "UIButton"), Label("その他")),
					Obj("CountBadge", C("UIWidget"), Label()).Inactive(),
					Obj("MiscMenu", C("GeneralHomeMisc"), Obj("Menu0", C("UIButton"), Label("プロフィール")), Obj("NotifyCount", C("UIWidget"), Label()).Inactive(),
						Obj("Terms", C("UIButton")), Obj("Privacy", C("UIButton")), Obj("Inquiry", C("UIButton")), Obj("Close", C("UIButton"))).Inactive())
					.With("MenuGraphics", Blanks("Menu", 4)).With("TermsDisplayer", Obj("TermsDisplayer", C("TermsDisplayer"))),
				// Written whole: GeneralHomeDrag looks for Roids/Roid0..2 every step, and they are there only once GeneralHomeRoids made them.
				Obj("Roids", C("GeneralHomeRoids"), Obj("ZenmaroidIsland", null).Inactive(), Obj("LeaderMark", C("UIWidget")), Obj("Changer", C("UISprite", "UIButton")), B("NavigationArrowLeft"), B("NavigationArrowRight"), Obj("DeckIndex", null, Obj("Label", C("UILabel"))))
					.With("ZenmaroidPrefab", Obj("Zenmaroid", C("UIPanel", "ZenmaroidOverall"))).Whole(),
				// The area that turns the robots when dragged.
				Obj("DragArea", C("GeneralHomeDrag")),
				Obj("Popup", C("UITexture")).Inactive(),
				Obj("UpdateDialogue", null, B("Update")).Inactive())
				.Set("roomName", "ホーム").Set("roomExplain", "ようこそ、マスター！ デッキを整えてクエストに出撃しましょう。")
				.With("BannersPrefab", Obj("Banners", C("UIWidget", "BannerSlider"),
					Obj("BannerView", C("UIPanel", "UIScrollView"), Obj("Grid", C("UIGrid", "UICenterOnChild"))), Obj("BannerEntry", C("LateTexture")).Inactive(), B("SlideLeft"), B("SlideRight")))
				.With("LoginPrefab", Obj("LoginPopup", C("GeneralLoginPopup"),
					Obj("sform", null, Obj("item", C("UITexture"), Obj("number", C("UILabel")), Obj("stamp", null).Inactive())).Inactive(),
					Obj("getBonus", null, Obj("login", C("UILabel")), Obj("message", C("UILabel")), Obj("Close", C("UIButton")).Inactive()).Inactive()));
		}

		// ---- the quest rooms' prefabs (choosing a quest) ----
		static SceneObject[] Blanks(string name, int n)
		{
			SceneObject[] r = new SceneObject[n];
			for (int i = 0; i < n; i++) r[i] = Obj(name + i, null);
			return r;
		}
		// A two-tab bar: a normal and a selected texture per tab.
		static SceneObject TabBar() { return Obj("Tabs", C("TabPanel")).With("NormalTextures", Blanks("Normal", 2)).With("SelectedTextures", Blanks("Selected", 2)); }
		// A unit thumbnail: back and frame sprites for six colours by six rarities.
		static SceneObject Thumbnail(string name = "Thumbnail") { return Obj(name, C("UnitThumbnail")).With("FrameSprites", Blanks("Frame", 36)).With("BackSprites", Blanks("Back", 36)); }
		static SceneObject QuestRoom()
		{
			return Obj("Quest", C("GeneralQuest"),
				Obj("Left", null, Obj("QuestVisual", C("QuestVisual"), Obj("EventData", null, B("Ranking"), B("Check")).Inactive())),
				Obj("Right", null, Obj("QuestList", C("QuestList"), Obj("GroupEntry", null).Inactive(), Obj("QuestEntry", null, B("Detail")).Inactive())))
				.With("TabPrefab", TabBar()).With("DetailPrefab", Obj("QuestDetail", C("QuestDetail")))
				// Control is sealed until Start has its data and opens it (the tabs call ShowGroups, which reads it).
				.Set("CloseControlOnStart", true);
		}
		static SceneObject QuestEventRoom()
		{
			return Obj("QuestEvent", C("GeneralQuestEvent"), Obj("Right", null, Obj("Plate", null, B("GoOff"), Obj("Rewards", null,
				Obj("Content", C("QuestEventRewards"), Obj("ScrollView", null, Obj("Item0", null).Inactive())).With("ThumbnailPrefab", Thumbnail())))));
		}
		static SceneObject QuestSupporterRoom()
		{
			return Obj("QuestSupporter", C("GeneralQuestSupporter")).With("TabPrefab", TabBar())
				.With("ListPrefab", Obj("List", C("UserList")).With("EntryPrefab", Obj("Entry", C("UserEntry")).With("UnitPrefab", Thumbnail())).With("SwitchPrefab", Obj("Switch", C("ListSwitch"))));
		}
		static SceneObject QuestReadyRoom()
		{
			return Obj("QuestReady", C("GeneralQuestReady"), Obj("Left", null, Obj("Supporter", C("QuestSupporter")).With("ThumbnailPrefab", Thumbnail())),
					Obj("Right", null, Obj("Buttons", null, B("Submit"), B("Cancel"))))
				.With("QuestPrefab", Obj("QuestDetail", C("QuestDetail"))).With("DeckPrefab", DeckPrefab("Deck"));
		}
	}
}
