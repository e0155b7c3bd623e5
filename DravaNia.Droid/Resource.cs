/*
 * Suppresses missing-XML-comment warning 1591 around a partial Resource class whose static
 * constructor updates resource ID values.
 */
#pragma warning disable 1591

namespace DravaNia.Droid {

     [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
     public partial class Resource {

        static Resource() {
            // A static constructor runs before the class is first used, so IDs are updated before
            // any are read.
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

    }
}

 
#pragma warning restore 1591
