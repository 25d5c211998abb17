using RenmeVio.Core.Skinning;

// The skin's Id (listed in the program's Resources/SkinUsers.xml) and its names; the program loads
// this assembly from its Skins folder.
[assembly: SkinIdentifier("0a241fb2-6422-4a4b-88af-4703b7006aff")]
[assembly: SkinLocalizedName("en", "DraneMex")]
[assembly: SkinLocalizedName("ru", "DraneMex")]
[assembly: SkinLocalizedName("pl", "DraneMex")]
