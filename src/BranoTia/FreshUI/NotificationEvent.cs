/*
 * Declares the callback that receives the Notification an event concerns.
 */
namespace BranoTia.FreshUI
{
	public delegate void NotificationEvent(Notification notification);
}
