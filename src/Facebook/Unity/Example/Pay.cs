/*
 * Shows a product text field and a button; pressing the button starts a canvas payment for that
 * product and passes the result to the inherited result handler.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            LabelAndTextField("Product: ", ref payProduct);

            if (Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // The call uses the "purchaseitem" action with a quantity of 1 and leaves every
            // optional argument null.
            FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, null, null, null, null, null, this.HandleResult);
        }
    }
}
