/*
 * Data for one punch-card reward shown with a loyalty account, plus a flag for whether it is
 * selected.
 */
namespace Pos.Loyalty.Fenletec
{
    public class PunchRewardViewModel
    {
        public string Description { get; set; }

        public string Id { get; set; }

        public string ImageUrl { get; set; }

        public bool IsSelected { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }
    }
}
