/*
 * Turns a decoded array into a list of CommonFestaScenarioType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaScenariosType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFestaScenarioType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonFestaScenarioType(i) : null).ToList();


        public CommonFestaScenariosType(object yaml) : base(yaml) {}
    }


    #endregion


}
