/*
 * Contract for ID-keyed records that populate themselves from a file stream.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Common.Json;

namespace PrideLor.Client.Data
{
    public interface IStaticDataBase
    {
        uint ID { get; }
        bool Load(XQFileStream file);
    }
}
