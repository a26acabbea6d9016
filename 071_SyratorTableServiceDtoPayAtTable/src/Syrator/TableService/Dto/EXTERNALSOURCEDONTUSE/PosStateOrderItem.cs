/*
 * One order line: its description and its decimal price including modifiers.
 */
namespace Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE
{
    public class PosStateOrderItem
    {
        public string Description { get; set; }

        public decimal PriceWithModifiers { get; set; }
    }
}
