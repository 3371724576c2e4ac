using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Singleton;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Gui.Shop
{
    /// <summary>
    /// How a clicked arrow looks for a moment: its sound, scale and colour, and for how long.
    /// </summary>
    [System.Serializable]
    public class ArrowClick
    {
        public AudioSource sound;
        public float scale = 1.2f;
        public Color color = Color.white;
        public float time = 0.2f;
    }

    /// <summary>
    /// The shop screen: open for the guy who pressed up in a shop zone; its categories and items
    /// follow him until he goes out.
    /// </summary>
    public class UIShopManager : SingleTemp<UIShopManager>
    {
        public UIShopCategory category;
        public UIShopItems items;
        public Text coins;

        private ShopTrigger trigger;

        public bool IsOpen { get; private set; }

        public void Start()
        {
            ShowCoins();
        }

        public void OnGuyInShop(Guy guy, ShopTrigger trigger)
        {
            IsOpen = true;
            this.trigger = trigger;
            category.OnGuyInShop(guy);
            items.CurrentGuy = guy;
        }

        public void OnCategorySelected(string name)
        {
            items.OnCategorySelected(name);
        }

        public void OnBuy()
        {
            ShowCoins();
        }

        /// <summary>
        /// The way out of the shop.
        /// </summary>
        public void OnButtonExit()
        {
            IsOpen = false;
            trigger.OnGuyShopOut();
            category.OnGuyOut();
            items.CurrentGuy = null;
        }

        private void ShowCoins()
        {
            coins.text = ShopManager.instance.allCollectedCoints.ToString();
        }
    }
}
