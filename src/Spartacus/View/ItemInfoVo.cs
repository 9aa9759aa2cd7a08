/*
 * Plain holder for an item's config id, display name and count.
 */
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View
{
	public class ItemInfoVo
	{
        public int configId;
        public string name;
        public int count;
	}
}
