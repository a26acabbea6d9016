/*
 * Holds a command's type name, its data string and a Guid id. The constructor is marked for
 * Json.NET, so deserialization fills all three values through it.
 */
using System;
using Newtonsoft.Json;

namespace Pos.Register.Data.Models
{
    public class PersistenceCommandsModel
    {
        public string CommandType { get; set; }
        public string Data { get; set; }
        public Guid Id { get; set; }

        [JsonConstructor]
        public PersistenceCommandsModel(Guid id, string commandType, string data)
        {
            Id = id;
            CommandType = commandType;
            Data = data;
        }
    }
}
