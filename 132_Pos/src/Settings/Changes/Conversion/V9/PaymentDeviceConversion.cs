using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V9
{
    using GetCustomerInformationType = Pos.GetCustomerInformationType;

	internal class PaymentDeviceConversion : ChangesetConversion
	{
		public PaymentDeviceConversion(string path) : base(path)
		{
		}

		public override void Execute(Item item, ChangesetConverterContext context)
		{
			UpdatePaymentDevice(item);
		}

		private void UpdatePaymentDevice(Item item)
		{
			// Deletes and targets carry no Model property.
			if (item.Type != ItemType.New && item.Type != ItemType.Edit)
			{
				return;
			}

			var parentItem = (ParentItem)item;
			var modelProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "Model");
			if (modelProperty == null || !modelProperty.Value.Equals("VeriFonePoint", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			// An existing value is kept; the default "None" is added only when the property is
			// absent and the model is VeriFonePoint.
			var customerInfoProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "GetCustomerInformationType");
			if (customerInfoProperty != null)
			{
				return;
			}

			parentItem.Properties.Add(new Property("GetCustomerInformationType", "None"));
		}
	}
}
