namespace WebApi.Decoder
{
    /// <summary>
    /// メモカ
    /// </summary>
    public sealed class CommonMemocaType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMemocaType(object yaml) : base(yaml) { }
    }
}
