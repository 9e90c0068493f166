// Stand-in for Unity's JsonUtility (UnityEngine), handed on to System.Text.Json: public fields, enums as
// numbers; a sprite is written as its name and read as a blank placeholder of that name.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class SpriteByName : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return new Sprite { name = reader.GetString() };
            }

            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value.name);
            }
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new SpriteByName() } };

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            object read = JsonSerializer.Deserialize(json, objectToOverwrite.GetType(), options);
            foreach (FieldInfo f in objectToOverwrite.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(objectToOverwrite, f.GetValue(read));
            }
        }
    }
}
