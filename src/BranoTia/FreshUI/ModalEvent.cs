/*
 * Declares the callback that receives the UIObject a modal event concerns.
 */
namespace BranoTia.FreshUI
{
	public delegate void ModalEvent(UIObject obj);
}
