// Stand-in for the Consolidation scene (scene files are engine assets, not in the repository), and the unit
// prefabs that the GameMain rooms of units and decks set on their fields.
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Consolidation()
		{
			return new[] {
				// ConsolidationScene finds Eater, Feeds and the boards below itself; ConsolidationFX finds these roots by path.
				Obj("UI Root (2D)", C("ConsolidationScene", "ConsolidationFX")),
				Obj("UI Root (2D) infront of FX", null),
				Obj("FX_Fusion_A", null),
				Obj("FX_Fusion_A02", null),
				Obj("FX_Fusion_WhiteOut", null),
			};
		}

		// Sprite lists that the code indexes get one blank per index (Blanks and Thumbnail: GameMain.cs).
		// A list cell is a button: a long tap on it runs ContainerLongTap.
		static SceneObject SolidListPrefab()
		{
			SceneObject cell = Thumbnail();
			cell.Components = C("UnitThumbnail", "UIButtonEx");
			return Obj("SolidList", C("SolidList")).With("ThumbnailPrefab", cell.On("", "onLongTap", "ContainerLongTap"));
		}
		static SceneObject PartPanelPrefab() { return Obj("PartPanel", C("PartPanel")).With("FrameSprites", Blanks("Sprite", 4)).With("ThumbnailPrefab", Thumbnail()); }
		static SceneObject PartSymbolPrefab(string name) { return Obj(name, C("PartSymbol")).With("symbols", Blanks("Sprite", 4)); }
		// CardingSlot: five choice sprites, a filled and an unused recipe sprite.
		// The detail popup's content is a hidden template.
		static SceneObject SlotsPrefab() { return Obj("Slots", C("CardingSlot"), Obj("Content", null).Inactive(), B("Choice")).With("FreeSprites", Blanks("Sprite", 7)).With("ThumbnailPrefab", Thumbnail()); }

		// The robot's side is the area that slides to the next or previous robot when dragged.
		static SceneObject ZenmaroidRoom() { return Obj("Zenmaroid", C("GeneralZenmaroid"), Obj("LeftContainer", C("GeneralZenmaroidDrag"), Obj("Information", null, Obj("Switcher", null, B("Prev"), B("Next"))))).With("PartPrefab", PartPanelPrefab()); }
		static SceneObject CustomRoom() { return Obj("Custom", C("GeneralCustom"), Obj("BottomContainer", null, B("ButtonSubmit"), B("ButtonCancel"))).With("ListPrefab", SolidListPrefab()).With("PartPrefab", PartPanelPrefab()); }
		static SceneObject UnitListRoom() { return Obj("UnitList", C("GeneralUnitList")).With("ListPrefab", SolidListPrefab()); }
		static SceneObject UnitDetailRoom()
		{
			// Property0 is the hidden row template; only the skill row shows its button.
			return Obj("UnitDetail", C("GeneralUnitDetail"), Obj("LeftContainer", null, Obj("Name", null, PartSymbolPrefab("Symbol"))),
				Obj("RightContainer", null, Obj("Property0", null, Obj("Value", null, Obj("Button", null).Inactive())).Inactive())).With("ThumbnailPrefab", Thumbnail());
		}
		static SceneObject ConsolidateRoom()
		{
			return Obj("Consolidate", C("GeneralConsolidate"),
				Obj("Eater", C("GeneralConsolidateEater")).With("ThumbnailPrefab", Thumbnail()).With("PartPrefab", PartSymbolPrefab("Type")),
				Obj("Recipe", C("GeneralConsolidateRecipe")).With("SlotsPrefab", SlotsPrefab()), Obj("Command", null, B("Cancel")));
		}
		static SceneObject DiscardRoom() { return Obj("Discard", C("GeneralDiscard"), Obj("Command", null, B("Cancel"))).With("SlotsPrefab", SlotsPrefab()); }
		static SceneObject UnitChoiceRoom() { return Obj("UnitChoice", C("GeneralUnitChoice"), Obj("Command", null, B("Decide"))).With("ListPrefab", SolidListPrefab()); }
	}
}
