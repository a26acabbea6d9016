using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.Validation
{
    /// <summary>
    /// Reports the result of checking a modifier substitution as a status rather than by throwing.
    /// </summary>
    public interface IModifierSubstitutionValidator
    {
        /// <summary>
        /// Validate if modifierBeingAdded for orderItemAddModifierTo 
        /// can be added without any error or dialog box popups.
        /// </summary>
        /// <param name="locationSettings"></param>
        /// <param name="orderItemAddModifierTo">The order item being added a new modifier.</param>
        /// <param name="modifierBeingAdded">The modifier being added to the order item.</param>
        /// <returns></returns>
        ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemBase orderItemAddModifierTo, OrderItemModifier modifierBeingAdded);

        /// <summary>
        /// Validate if any addition of any modifier in orderItems 
        /// can be added without any error or dialog box popups.
        /// </summary>
        /// <param name="locationSettings"></param>
        /// <param name="orderItems"></param>
        /// <returns></returns>
        ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItems orderItems);

        /// <summary>
        /// Validate if any addition of any modifier in order 
        /// can be added without any error or dialog box popups.
        /// </summary>
        /// <param name="locationSettings"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, Order order);

        /// <summary>
        /// Validate if any addition of any modifier in the given collection 
        /// can be added without any error or dialog box popups.  
        /// 
        /// WARNING!  This may not be the correct method to call.  This method 
        /// does *not* sort the modifiers by modifier code or disallow pricing modifiers.  
        /// For example, if pricing modifiers are free subs, then a "$1.00 Extra Meat" modifier
        /// will be eligible as a free sub without this method checking this assumption.
        /// </summary>
        /// <param name="locationSettings"></param>
        /// <param name="modifiers"></param>
        /// <returns></returns>
        ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers);
    }
}
