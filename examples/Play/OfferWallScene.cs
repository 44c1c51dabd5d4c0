// Scene "GameCenter" (the offer wall), to be registered as Host.RegisterScene("GameCenter", OfferWallScene.Build).
// Builds what the scene file would hold, fields wired as the scene sets them:
// - the offer-wall panel (GameCenterPanelController) with its loading panel, its list and the row prefab
//   (DORVARAAdsItem: title and description labels, icon texture, button with a label);
// - the full-screen ad view (AdShowController): ad image with a SpriteRenderer, ad camera, close button
//   texture, test object, and the Background that AdBackgroundController stretches over the screen.
using DORVARA.AdSDK;
using UnityEngine;

namespace Play
{
    public static class OfferWallScene
    {
        public const string SceneName = "GameCenter";
        public const string AdsItemPrefabPath = "Prefabs/DORVARAAdsItem";

        public static void Build()
        {
            Host.RegisterPrefab(AdsItemPrefabPath, BuildAdsItem);

            GameObject panel = new GameObject("GameCenterPanel");
            GameObject loading = Child(panel, "LoadingPanel");
            loading.SetActive(false);
            GameObject list = Child(panel, "AdsList");
            GameCenterPanelController controller = panel.AddComponent<GameCenterPanelController>();
            controller.loadingPanel = loading;
            controller.adsList = list;
            controller.adsItemPrefab = Resources.Load(AdsItemPrefabPath) as GameObject;

            BuildAdView();
        }

        // One offer row; its button's onClick plays the touch sound and runs DORVARAAdsItem.ClickButton.
        static GameObject BuildAdsItem()
        {
            GameObject row = new GameObject("DORVARAAdsItem");
            DORVARAAdsItem item = row.AddComponent<DORVARAAdsItem>();
            item.labelTitle = Child(row, "Title").AddComponent<UILabel>();
            item.labelDesc = Child(row, "Desc").AddComponent<UILabel>();
            item.spriteIcon = Child(row, "Icon").AddComponent<UITexture>();
            GameObject button = Child(row, "Button");
            item.button = button.AddComponent<UIButton>();
            item.button.onClick.Add(new EventDelegate(Scenes.TouchSound(), "Play"));
            item.button.onClick.Add(new EventDelegate(item, "ClickButton"));
            Child(button, "Label").AddComponent<UILabel>();
            return row;
        }

        static void BuildAdView()
        {
            GameObject root = new GameObject("AdShow");
            Camera adCamera = Child(root, "AdCamera").AddComponent<Camera>();
            adCamera.orthographic = true;

            GameObject background = Child(root, "Background");
            Texture2D mask = new Texture2D(4, 4);
            background.AddComponent<SpriteRenderer>().sprite = Sprite.Create(mask, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            background.AddComponent<AdBackgroundController>();

            GameObject adImage = Child(root, "AdImage");
            adImage.AddComponent<SpriteRenderer>();

            GameObject testObject = Child(root, "TestObject");

            AdShowController show = root.AddComponent<AdShowController>();
            show.adImage = adImage;
            show.adCamera = adCamera;
            show.buttonImg = new Texture2D(80, 80);
            show.testObject = testObject;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }
    }
}
