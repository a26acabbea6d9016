/*
 * Metrics type with no members; ApiResponse creates a new one when none is given.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class Metrics
{

}
