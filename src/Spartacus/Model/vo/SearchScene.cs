namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One place of the search map (SearchDialogMediator.GetPlaces): its cost, story and the items
    /// it drops in easy and hard mode, with the property level of each.
    /// </summary>
    public class SearchScene
    {
        public int id;
        public int type;
        public string name;
        public int cost;
        public int maplv;
        public string storyLanguage;
        public int storyType;
        public int needfightscore;
        public int spriteid;
        public int[] easyitem;
        public int[] harditem;
        public int[] easyitemPropertyLv;
        public int[] harditemPropertyLv;
    }
}
