/*
 * Builds a TypeInfo for one type by reflecting over its public, readable and writable properties
 * that lack TypingIgnoreAttribute, keeping only those that refer to other settings data. Identify
 * sorts each property by its name and type. For int or Guid properties ending in "Id", int or Guid
 * lists ending in "Ids", strings and enums, GetNameParts splits a name into PascalCase parts and
 * GetDataType matches those parts to a DataType. Other non-primitive properties go to
 * IdentifyChildObject, which keeps them as child objects when their type lives in a namespace
 * starting with "Pos" and has cached properties. An Id or Ids property whose name maps to no
 * DataType throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syrator.Settings.Common;

namespace Pos.Settings.Typing
{
    using ComponentPriceChange = Pos.ComponentPriceChange;

	/// <summary>
	/// The constructor only stores the type; Execute does all the work and builds a new TypeInfo on
	/// each call.
	/// </summary>
	internal class TypeInfoGenerationTask
	{
		/// <summary>
		/// Serves both as the type whose properties are scanned and as context for the "Component"
		/// case in GetDataType, where its simple name is compared.
		/// </summary>
		private readonly Type _type;

		internal TypeInfoGenerationTask(Type type)
		{
			_type = type;
		}

		internal TypeInfo Execute()
		{
			// GetProperties() with no flags returns public instance and static properties.
			// Read-only and write-only ones, and those marked TypingIgnoreAttribute directly
			// (inherit is false), are dropped before classification.
			IEnumerable<System.Reflection.PropertyInfo> properties = _type.GetProperties().Where(i => i.CanRead && i.CanWrite && i.GetCustomAttributes(typeof(TypingIgnoreAttribute), false).Length == 0);

			List<PropertyInfo> props = new List<PropertyInfo>();

			foreach (System.Reflection.PropertyInfo property in properties)
			{
				PropertyInfo info = Identify(property);

				// Identify and IdentifyChildObject return null for properties that need no
				// resolving, so only matches reach the TypeInfo, in the order reflection returns
				// them.
				if (info != null)
				{
					props.Add(info);
				}
			}

			return new TypeInfo(_type, props);
		}

		/// <summary>
		/// Identifies whether a property is special (meaning it needs to resolve another object) or not
		/// </summary>
		/// <param name="property">The property to identify</param>
		/// <returns>An instance of PropertyInfo if the property needs special treatment, otherwise returns null</returns>
		private PropertyInfo Identify(System.Reflection.PropertyInfo property)
		{
			string name = property.Name;

			// Must be ignored if:
			// 1. Its name is too short (3 characters or fewer)
			// 2. The name doesn't match a valid type
			if (name.Length <= 3)
			{
				return null;
			}

			bool isList;
			bool isObject;
			string shortName;

			// Example: an int property "PrinterGroupId" gives shortName "PrinterGroup", which maps
			// to PrinterGroup with isObject true. This test cannot catch "Ids" names, because they
			// end in "s".
			if (name.EndsWith("Id"))
			{
				isList = false;
				shortName = name.Substring(0, name.Length - 2);

				// Only int, int?, Guid and Guid? qualify, so a long or string property ending in
				// "Id" is dropped instead of throwing.
				if (property.PropertyType != typeof(int) &&
						property.PropertyType != typeof(int?) &&
						property.PropertyType != typeof(Guid) &&
						property.PropertyType != typeof(Guid?))
				{
					return null;
				}

				isObject = true;
			}
			else if (name.EndsWith("Ids"))
			{
				isList = true;
				shortName = name.Substring(0, name.Length - 3);
				// Arrays and List<T> of int or Guid pass. The element type must match exactly, so
				// a list of int? or Guid? is dropped. Example: a List<Guid> named
				// "ModifierGroupIds" yields ModifierGroup with isList true.
				Type interfaceType = property.PropertyType.GetInterface("System.Collections.Generic.IList`1", false);

				if (interfaceType == null)
				{
					return null;
				}

				Type arg = interfaceType.GetGenericArguments()[0];

				if (arg != typeof(int) && arg != typeof(Guid))
				{
					return null;
				}

				isObject = true;
			}
			else if (property.PropertyType == typeof(string))
			{
				// A string is matched by its full name, e.g. "Screen" maps to Screen. Because
				// isObject is false, a string whose name maps to nothing is dropped rather than
				// throwing.
				shortName = name;
				isList = false;
				isObject = false;
			}
			else if (property.PropertyType.IsEnum)
			{
				// The enum type's name is looked up, not the property's, so an enum type named
				// "DayPart" splits into Day and Part and maps to DayPart.
				shortName = property.PropertyType.Name;
				isList = false;
				isObject = false;
			}
			else if (property.PropertyType.IsPrimitive)
			{
				// Primitives such as bool or double that did not end in "Id" are dropped here.
				// decimal and DateTime are not primitive, so they fall through to
				// IdentifyChildObject, which rejects them by namespace.
				return null;
			}
			else
			{
				return IdentifyChildObject(property);
			}

			// shortName is never empty here, which GetNameParts needs because it reads name[0]:
			// the length guard leaves at least one character after "Ids" is trimmed.
			DataType type = GetDataType(shortName);

			if (type == DataType.None)
			{
				if (isObject)
				{
					// Note: We don't have a data type for this property, yet it's id/ids
					// This is a configuration error
					throw new NotSupportedException();
				}
				return null;
			}

			// The fourth argument, false, marks a reference by id or name rather than a child
			// object; IdentifyChildObject passes the opposite.
			return new PropertyInfo(property, type, isList, false, isObject);
		}

		private DataType GetDataType(string name)
		{
			DataType dataType = DataType.None;

			// Only the last PascalCase part picks the case. For example, "SurveyQuestionGroup"
			// becomes Survey, Question and Group, so the "Group" case decides by the part before
			// it, "Question".
			List<string> nameParts = GetNameParts(name);

			// Each case in this switch represents the last term of the name.
			// Any terms before it are then used to better identify the type
			switch (nameParts[nameParts.Count - 1])
			{
				case "Account":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Petty")
					{
						dataType = DataType.PettyAccount;
					}

					break;
				case "Attribute":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Customer")
					{
						dataType = DataType.CustomerAttribute;
					}

					break;
				case "Behavior":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Button")
					{
						dataType = DataType.ButtonBehavior;
					}

					break;
				case "Brand":
					{
						dataType = DataType.Brand;
						break;
					}

				case "Card":
					{
						dataType = DataType.LoyaltyCard;
						break;
					}

				case "Campaign":
					{
						dataType = DataType.MarketingCampaign;
						break;
					}

				case "Category":
					{
						dataType = DataType.MenuCategory;
						break;
					}

				case "Center":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Revenue")
					{
						dataType = DataType.RevenueCenter;
					}

					break;
				case "Change":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Price")
					{
						dataType = DataType.PriceChange;
					}

					break;
				case "Charity":
					{
						dataType = DataType.Charity;
						break;
					}

				case "Code":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Modifier")
					{
						dataType = DataType.ModifierCode;
					}

					break;
				case "Component":
					// Three routes lead here: a name ending in Combo, Promotion, Component; the
					// bare name "Component" on a type named like ComboComponentRecord; or any name
					// ending in "Component" on a type named like the ComponentPriceChange alias.
					// Only simple type names are compared, not namespaces.
					if ((nameParts.Count > 2 && nameParts[nameParts.Count - 3] == "Combo" && 
						nameParts[nameParts.Count - 2] == "Promotion") || 
						((nameParts.Count == 1 && _type.Name == typeof(ComboComponentRecord).Name) || 
						(_type.Name == typeof(ComponentPriceChange).Name)))
					{
						dataType = DataType.ComboPromotionComponent;
					}

					break;
				case "Content":
					{
						dataType = DataType.Content;
						break;
					}

				case "Destination":
					{
						dataType = DataType.Destination;
						break;
					}

				case "Device":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Payment")
					{
						dataType = DataType.PaymentDevice;
					}

					break;
				case "Discount":
					{
						dataType = DataType.Discount;
						break;
					}

				// A name ending in either "Template" or "Email" maps to EmailTemplate.
				case "Template":
				case "Email":
					{
							dataType = DataType.EmailTemplate;
							break;
					}
				case "Event":
					{
						dataType = DataType.LoyaltyEvent;
						break;
					}

				case "Employee":
					{
						dataType = DataType.Employee;
						break;
					}

				case "Group":
					// A "Group" with no prefix, or a prefix not listed below, stays None.
					if (nameParts.Count > 1)
					{
						if (nameParts[nameParts.Count - 2] == "Item")
						{
							dataType = DataType.ItemGroup;
						}
						else if (nameParts[nameParts.Count - 2] == "Modifier")
						{
							dataType = DataType.ModifierGroup;
						}
						else if (nameParts[nameParts.Count - 2] == "Printer")
						{
							dataType = DataType.PrinterGroup;
						}
						else if (nameParts[nameParts.Count - 2] == "Question")
						{
							dataType = DataType.SurveyQuestionGroup;
						}
						else if (nameParts[nameParts.Count - 2] == "Smart")
						{
							dataType = DataType.SmartGroup;
						}
						else if (nameParts[nameParts.Count - 2] == "Video")
						{
							dataType = DataType.KitchenVideoGroup;
						}
					}

					break;
				case "Integration":
					{
						dataType = DataType.Integration;
						break;
					}

				case "Image":
					{
						dataType = DataType.Image;
						break;
					}

				case "Item":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Menu")
					{
						dataType = DataType.MenuItem;
					}
					else
					{
						// Any "Item" not preceded by "Menu", including a bare "Item", maps to
						// Item.
						dataType = DataType.Item;
					}

					break;
				case "Job":
					{
						dataType = DataType.Job;
						break;
					}

				case "KitchenView":
					{
						dataType = DataType.KitchenView;
						break;
					}
				case "KeyIngredient":
					{
						dataType = DataType.KeyIngredient;
						break;
					}
				case "KitchenKeyIngredientSummary":
					{
						dataType = DataType.KitchenKeyIngredientSummary;
						break;
					}

				case "Keypad":
					{
						dataType = DataType.KitchenKeypad;
						break;
					}

				case "Label":
					{
						dataType = DataType.Label;
						break;
					}

				case "Lane":
					{
						dataType = DataType.Lane;
						break;
					}

				case "Level":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Security")
					{
						dataType = DataType.SecurityLevel;
					}
					else if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Price")
					{
						dataType = DataType.PriceLevel;
					}

					break;
				case "Location":
					{
						dataType = DataType.Location;
						break;
					}

				case "Menu":
					{
						dataType = DataType.Menu;
						break;
					}

				case "Message":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Printer")
					{
						dataType = DataType.PrinterMessage;
					}

					break;
				case "OrderConfirmationDisplayOptions":
					{
						dataType = DataType.OrderConfirmationDisplayOptions;
						break;
					}
				case "Panel":
					// Only a name whose last two parts are "Screen" and "Panel", e.g. "ScreenPanel",
					// maps to ScreenPanel; any other name ending in "Panel" maps to Panel.
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Screen")
					{
						dataType = DataType.ScreenPanel;
					}
					else
					{
						dataType = DataType.Panel;
					}

					break;
				case "Part":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Day")
					{
						dataType = DataType.DayPart;
					}

					break;
				case "Parameters":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Behavior")
					{
						dataType = DataType.ButtonBehaviorParameters;
					}

					break;
				case "Permission":
					{
						dataType = DataType.Permission;
						break;
					}

				case "Plan":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Loyalty")
					{
						dataType = DataType.LoyaltyPlan;
					}

					break;
				case "Price":
					{
						// Any name ending in "Price" maps to ChildPrice; "PriceLevel" is
						// unaffected because its last part is "Level".
						dataType = DataType.ChildPrice;
						break;
					}

				case "Printer":
					{
						dataType = DataType.Printer;
						break;
					}

				case "Promotion":
					{
						dataType = DataType.Promotion;
						break;
					}

				case "Queue":
					{
						dataType = DataType.KitchenQueue;
						break;
					}

				case "Question":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Survey")
					{
						dataType = DataType.SurveyQuestion;
					}

					break;
				case "Reward":
					{
						dataType = DataType.LoyaltyReward;
						break;
					}

				case "Scale":
					{
						dataType = DataType.SurveyRatingScale;
						break;
					}
				case "Screen":
					{
						dataType = DataType.Screen;
						break;
					}
				case "Section":
					{
						dataType = DataType.Section;
						break;
					}


				case "Station":
					{
						dataType = DataType.Station;
						break;
					}
				case "Sound":
					{
						dataType = DataType.Sound;
						break;
					}
				// The split leaves only "Ingredient" as the switch value, so the whole name is
				// compared; "KeyIngredient" splits into Key and Ingredient. The "Summary" and
				// "View" cases compare the whole name in the same way.
				case "Ingredient":
					if (name == "KeyIngredient")
					{
						return DataType.KeyIngredient;
					}

					break;
				case "Summary":
					if (name == "KitchenKeyIngredientSummary")
					{
						return DataType.KitchenKeyIngredientSummary;
					}

					break;
				case "Surcharge":
					{
						dataType = DataType.Surcharge;
						break;
					}

				case "Survey":
					{
						dataType = DataType.Survey;
						break;
					}

				case "Table":
					{
						dataType = DataType.Table;
						break;
					}

				case "Tare":
					{
						dataType = DataType.Tare;
						break;
					}

				case "Tender":
					{
						dataType = DataType.Tender;
						break;
					}

				case "Tax":
					{
						dataType = DataType.Tax;
						break;
					}

				case "Terminal":
					{
						dataType = DataType.Terminal;
						break;
					}

				case "Tier":
					if (nameParts.Count > 1 && nameParts[nameParts.Count - 2] == "Modifier")
					{
						dataType = DataType.ModifierTier;
					}

					break;
				case "Type":
					if (nameParts.Count > 2 && nameParts[nameParts.Count - 3] == "Shift" &&
						nameParts[nameParts.Count - 2] == "Break")
					{
						dataType = DataType.ShiftBreakType;
					}

					break;
				case "View":
					// Any other name ending in "View" stays None.
					if (name == "PrimaryKitchenView" || name == "SecondaryKitchenView")
					{
						return DataType.KitchenView;
					}

					break;
			}

			// None tells Identify that nothing matched, which makes it drop the property or throw
			// for an id.
			return dataType;
		}

		/// <summary>
		/// Splits at each capital letter, so "PrinterGroup" gives Printer and Group. A leading run
		/// of capitals stays joined to the next word, because adjacentCapitals only ever turns from
		/// true to false: "POSTerminal" stays one part. A single word yields one part.
		/// </summary>
		private List<string> GetNameParts(string name)
		{
			List<string> parts = new List<string>();
			string build = name[0].ToString();
			bool adjacentCapitals = true;

			for (int i = 1; i < name.Length; i++)
			{
				char next = name[i];

				if (char.IsUpper(next))
				{
					if (adjacentCapitals)
					{
						build += next.ToString();
					}
					else
					{
						parts.Add(build);
						build = next.ToString();
					}
				}
				else
				{
					build += next.ToString();
					adjacentCapitals = false;
				}
			}

			// The last word has no capital after it, so it is added after the loop.
			parts.Add(build);
			return parts;
		}

		private PropertyInfo IdentifyChildObject(System.Reflection.PropertyInfo property)
		{
			bool isList;
			Type type;

			// A type implementing IList<T> is treated as a list of T. Any other type, including a
			// non-generic collection, is checked as itself.
			Type interfaceType = property.PropertyType.GetInterface("System.Collections.Generic.IList`1", false);

			if (interfaceType == null)
			{
				isList = false;
				type = property.PropertyType;
			}
			else
			{
				isList = true;

				type = interfaceType.GetGenericArguments()[0];
			}

			// Note: Only objects from Pos.Entity will have children we might need to resolve
			// Also, any types entirely from System will be discarded, since those are primitives like int, bool, DateTime, string
			if (!type.Namespace.StartsWith("Pos"))
			{
				return null;
			}

			// The child is kept only if its cached TypeInfo has at least one property.
			TypeInfo childTypeInfo = TypeInfoCache.Get(type);

			// Note: In some cases, all properties will be ignored
			// Usually in another iteration of the source code, the properties would exist and would be supported
			// We ignore these as they can't do anything anyway
			if (childTypeInfo.Properties.FirstOrDefault() == null)
			{
				return null;
			}

			// The entry carries DataType.None and the child flag true; the child's own properties
			// are described by its cached TypeInfo.
			return new PropertyInfo(property, DataType.None, isList, true, false);
		}
	}
}
