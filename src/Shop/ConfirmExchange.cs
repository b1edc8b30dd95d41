/*
 * Declares an exchange confirm dialog that adds nothing to ConfirmBase.
 */
namespace Shop{
	public class ConfirmExchange : ConfirmBase {
	}
}
