/// <summary>
/// Mirrors asset paths under a Resources folder as nested classes of string constants, so code can
/// load prefabs, sounds and textures with Resources.Load by name instead of typing paths. Each
/// nesting level matches a folder and each constant holds the full path from the Resources root,
/// without file extension. Adding, moving or renaming an asset means changing its constant here to
/// the same path.
/// </summary>
public class ResourceNames {
    public class Prefabs {
        public class Aid {
            /// <summary>
            /// Platform variants of one prefab, one for Android and one for iOS.
            /// </summary>
            public const string Aid_Android = "Prefabs/Aid/Aid_Android";
            public const string Aid_iOS = "Prefabs/Aid/Aid_iOS";
        }
        public class Game {
            public class Result {
                /// <summary>
                /// Four numbered line prefabs in the Result folder.
                /// </summary>
                public const string InfoLine01 = "Prefabs/Game/Result/InfoLine01";
                public const string InfoLine02 = "Prefabs/Game/Result/InfoLine02";
                public const string InfoLine03 = "Prefabs/Game/Result/InfoLine03";
                public const string InfoLine04 = "Prefabs/Game/Result/InfoLine04";    
            }
            public class Stage {
                /// <summary>
                /// Themes Blue, Orange, Purple and Wine each hold three cloud prefabs and a floor.
                /// </summary>
                public class Blue {
                    public const string Cloud1 = "Prefabs/Game/Stage/Blue/Cloud1";
                    public const string Cloud2 = "Prefabs/Game/Stage/Blue/Cloud2";
                    public const string Cloud3 = "Prefabs/Game/Stage/Blue/Cloud3";
                    public const string Floor = "Prefabs/Game/Stage/Blue/Floor";
                }
                public class Orange {
                    public const string Cloud1 = "Prefabs/Game/Stage/Orange/Cloud1";
                    public const string Cloud2 = "Prefabs/Game/Stage/Orange/Cloud2";
                    public const string Cloud3 = "Prefabs/Game/Stage/Orange/Cloud3";
                    public const string Floor = "Prefabs/Game/Stage/Orange/Floor";
                }
                public class Purple {
                    public const string Cloud1 = "Prefabs/Game/Stage/Purple/Cloud1";
                    public const string Cloud2 = "Prefabs/Game/Stage/Purple/Cloud2";
                    public const string Cloud3 = "Prefabs/Game/Stage/Purple/Cloud3";
                    public const string Floor = "Prefabs/Game/Stage/Purple/Floor";
                }
                public class Rainbow {
                    /// <summary>
                    /// Rainbow has only a floor, with no cloud prefabs.
                    /// </summary>
                    public const string Floor = "Prefabs/Game/Stage/Rainbow/Floor";
                }
                public class Wine {
                    public const string Cloud1 = "Prefabs/Game/Stage/Wine/Cloud1";
                    public const string Cloud2 = "Prefabs/Game/Stage/Wine/Cloud2";
                    public const string Cloud3 = "Prefabs/Game/Stage/Wine/Cloud3";
                    public const string Floor = "Prefabs/Game/Stage/Wine/Floor";
                }
                /// <summary>
                /// Stage pieces stored directly in the Stage folder rather than in a theme folder.
                /// </summary>
                public const string Bee = "Prefabs/Game/Stage/Bee";
                public const string Coin = "Prefabs/Game/Stage/Coin";
                public const string CoinEffect = "Prefabs/Game/Stage/CoinEffect";
                public const string GoalPlane = "Prefabs/Game/Stage/GoalPlane";
                public const string LeftPlane = "Prefabs/Game/Stage/LeftPlane";
                public const string Log = "Prefabs/Game/Stage/Log";
                public const string Plane = "Prefabs/Game/Stage/Plane";
                public const string RightPlane = "Prefabs/Game/Stage/RightPlane";
                public const string Rocket = "Prefabs/Game/Stage/Rocket";
                public const string Star = "Prefabs/Game/Stage/Star";
            }
        }
        public class Neko {
            /// <summary>
            /// Nine character prefabs share this folder with ZoomCamera.
            /// </summary>
            public const string NekoButa = "Prefabs/Neko/NekoButa";
            public const string NekoDefault = "Prefabs/Neko/NekoDefault";
            public const string NekoDigital = "Prefabs/Neko/NekoDigital";
            public const string NekoKuma = "Prefabs/Neko/NekoKuma";
            public const string NekoKuro = "Prefabs/Neko/NekoKuro";
            public const string NekoManeki = "Prefabs/Neko/NekoManeki";
            public const string NekoMike = "Prefabs/Neko/NekoMike";
            public const string NekoPanda = "Prefabs/Neko/NekoPanda";
            public const string NekoTora = "Prefabs/Neko/NekoTora";
            public const string ZoomCamera = "Prefabs/Neko/ZoomCamera";
        }
        public class NekoSelect {
            public const string CraftBox = "Prefabs/NekoSelect/CraftBox";
            public const string StarsGreenEffect = "Prefabs/NekoSelect/StarsGreenEffect";
            public const string StarsYellowEffect = "Prefabs/NekoSelect/StarsYellowEffect";
        }
        public class Nend {
            public const string NendAdBanner = "Prefabs/Nend/NendAdBanner";
        }
        public class StageSelect {
            /// <summary>
            /// Same path the stage select controller loads as a string literal, so renaming the
            /// prefab means updating both places.
            /// </summary>
            public const string Button_Stage = "Prefabs/StageSelect/Button_Stage";
        }
    }
    public class Sounds {
        public class BGM {
            /// <summary>
            /// Background music clips; Normal1 to Normal5 are five numbered tracks alongside Bonus
            /// and Menu.
            /// </summary>
            public const string Bonus = "Sounds/BGM/Bonus";
            public const string Menu = "Sounds/BGM/Menu";
            public const string Normal1 = "Sounds/BGM/Normal1";
            public const string Normal2 = "Sounds/BGM/Normal2";
            public const string Normal3 = "Sounds/BGM/Normal3";
            public const string Normal4 = "Sounds/BGM/Normal4";
            public const string Normal5 = "Sounds/BGM/Normal5";
        }
        public class SE {
            /// <summary>
            /// Eight sound effect clips in the SE folder.
            /// </summary>
            public const string Fail = "Sounds/SE/Fail";
            public const string GetItem = "Sounds/SE/GetItem";
            public const string Hit = "Sounds/SE/Hit";
            public const string Jump = "Sounds/SE/Jump";
            public const string Select = "Sounds/SE/Select";
            public const string Start = "Sounds/SE/Start";
            public const string Success = "Sounds/SE/Success";
            public const string Warp = "Sounds/SE/Warp";
        }
    }
    public class Textures {
        public class Game {
            public class Background {
                /// <summary>
                /// Background textures exist for five themes, including Rainbow.
                /// </summary>
                public const string Blue = "Textures/Game/Background/Blue";
                public const string Orange = "Textures/Game/Background/Orange";
                public const string Purple = "Textures/Game/Background/Purple";
                public const string Rainbow = "Textures/Game/Background/Rainbow";
                public const string Wine = "Textures/Game/Background/Wine";
            }
            public class ReplayButton {
                /// <summary>
                /// Replay button textures cover four themes; there is no Rainbow entry, unlike
                /// Background.
                /// </summary>
                public const string Blue = "Textures/Game/ReplayButton/Blue";
                public const string Orange = "Textures/Game/ReplayButton/Orange";
                public const string Purple = "Textures/Game/ReplayButton/Purple";
                public const string Wine = "Textures/Game/ReplayButton/Wine";
            }
        }
    }
}
