/*
 * Internal storage types; LogicData privately holds block XML text and a BSON document.
 */
using MongoDB.Bson;

namespace Ublockly.Builder.Storage
{
    internal class LogicData
    {
        private string blockXml;
        private BsonDocument bson;
    }

    internal class LogicDataDeserializer
    {
    }

    internal class LogicDataSerializer
    {
    }
}
