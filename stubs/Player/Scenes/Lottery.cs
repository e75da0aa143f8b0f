// Stand-in for the Lottery scene and the shop and lottery rooms of GameMain (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Lottery()
		{
			return new[] {
				// LotteryFX finds itself and LotteryScene on "/UI Root (2D)"; LotteryScene finds "Background" by name
				// and shows a material prize on the treasure's thumbnail.
				Obj("UI Root (2D)", C("LotteryScene", "LotteryFX"), Obj("Background", null), Obj("Treasure", null, Obj("Graphic", null, Thumbnail("UnitThumbnail")))),
				// The effects are found by root path ("FX_Gacha_Door" also by name).
				Obj("FX_Gacha_Opening", C("ParticleSystem")),
				Obj("FX_Gacha_TouchBtn", C("Animation")),
				Obj("FX_Gacha_Door", null),
				Obj("FX_Gacha_Character", C("ParticleSystem")),
				Obj("FX_Gacha_Shattered", null),
				Obj("FX_Gacha_WhiteOutOnly", C("ParticleSystem")),
			};
		}

		// The rooms hold hidden templates and panels that their code clones or shows.
		static SceneObject ShopRoom()
		{
			return Obj("Shop", C("GeneralShop"), Obj("Topbase", null,
				Obj("TopRight", null, Obj("itemchapterbase", C("UIButton")).Inactive()),
				B("agreementBt"), Obj("offerBt", C("UIButton"), Obj("new", null).Inactive()).Inactive()),
				Obj("Syouhibase", null, Obj("koumoku1", null, B("syouhiBt1")), Obj("koumoku2", null, B("syouhiBt2")), Obj("koumoku3", null, B("syouhiBt3"))))
				.With("TermsDisplayer", Obj("TermsWindow", C("TermsDisplayer")));
		}
		static SceneObject LotteryTopRoom()
		{
			return Obj("LotteryTop", C("GeneralLotteryTop"), Obj("lot99", C("UIButton")).Inactive(), Obj("noEvent", null).Inactive());
		}
		static SceneObject LotteryReadyRoom()
		{
			return Obj("LotteryReady", C("GeneralLotteryReady"),
				Obj("formRight", null, Obj("SetOneBuy", C("UIButton")).Inactive(), Obj("SetStockUp", C("UIButton")).Inactive(),
					Obj("NormalOneBuy", C("UIButton")).Inactive(), Obj("NormalStockUp", C("UIButton")).Inactive(), Obj("setLotDetailsBt", C("UIButton")).Inactive()),
				Obj("PopUpSetLotDetails", null, Obj("Table", null,
					Obj("border1title", null).Inactive(), Obj("border2title", null).Inactive(), Obj("border1", null).Inactive(), Obj("border2", null).Inactive())).Inactive());
		}
	}
}
