/*
 * Decodes an array of key-value pairs into a new list of ValueType wrappers on each read, and
 * leaves null elements as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class CommonWebStorageType : BakedBase {
    public CommonWebStorageType(object yaml) :base(yaml) {}

    /* key-valueの配列 */
    public IList<ValueType> Value { get {
      return AsArrayAny.Select(i => (i == null) ? null : new ValueType(i)).ToList();
    }}
    /// <summary>
    /// One stored entry, whose Key and Value are both read from its map as strings.
    /// </summary>
    public sealed class ValueType : BakedBase {
      public ValueType(object yaml) :base(yaml) {}

      /* 保存データーへアクセスするためのキー */
      public string Key { get {return asMapString("key");}}

      /* 保存したデータ */
      public string Value { get {return asMapString("value");}}
    }
  }
}
