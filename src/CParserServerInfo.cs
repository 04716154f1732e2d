/*
 * Turns a JSON server-list reply into ServerInfo records, upload and download endpoints and a
 * version string. Parse reads the optional "servers" array into m_ServerList, then SortServerList
 * builds m_SortServerList from it in sign order. GetServerList hands out that sorted list, while
 * GetServerInfoById searches m_ServerList. Parse must run before either getter returns anything. A
 * key that is absent leaves its default in place, such as the version "1.0.0".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Common.Json;

public class CParserServerInfo    //Server的总信息
{
    public class ServerInfo       //Server的详细信息
    {
        public int m_ServerId;
        public int m_ServerState;
        public int m_ServerSign;
        public string m_ServerName;
        public string m_ServerIp;
        public int m_ServerPort = 7750;
        public string m_ServerDes;

        public void Parse(JsonNode_Object json)
        {
            // Each field is read as a JSON string value and then converted; the sign comes from
            // the "section" key and the description from "str".
            m_ServerId = (json["id"] as JsonNode_ValueString).AsInt();
            m_ServerState = (json["state"] as JsonNode_ValueString).AsInt();
            m_ServerName = (string)(json["name"] as JsonNode_ValueString);
            m_ServerIp = (string)(json["ip"] as JsonNode_ValueString);
            m_ServerDes = (string)(json["str"] as JsonNode_ValueString);
            m_ServerSign = (json["section"] as JsonNode_ValueString).AsInt();
            // The port is set to 7750 on every parse and is not read from the JSON, so the field
            // initialiser and this line give the same value.
            m_ServerPort = 7750;
        }
    }

    public class IPInfo  //IP的详细信息
    {
        public string m_IP;
        public int m_Port;

        public void Parse(JsonNode_Object json)
        {
            m_IP = (string)(json["ip"] as JsonNode_ValueString);
            m_Port = (json["port"] as JsonNode_ValueString).AsInt();
        }
    }

    private List<ServerInfo> m_ServerList = new List<ServerInfo>();
    private List<ServerInfo> m_SortServerList = new List<ServerInfo>();

    private IPInfo m_UploadIPInfo = new IPInfo();
    private IPInfo m_DownloadIPInfo = new IPInfo();
    private string m_strVersion = "1.0.0";

    public IPInfo UploadIPInfo { get { return m_UploadIPInfo; } }

    public IPInfo DownloadIPInfo { get { return m_DownloadIPInfo; } }

    public string Version { get { return m_strVersion; } }

    //对Server信息的解析
    public void Parse(JsonNode_Object json)
    {
        if (json.ContainsKey("servers"))
        {
            for (int i = 0; i < (json["servers"] as JsonNode_Array).Count; i++)
            {
                ServerInfo serverInfo = new ServerInfo();

                JsonNode_Object obj = (json["servers"] as JsonNode_Array)[i] as JsonNode_Object;
                serverInfo.Parse(obj);

                m_ServerList.Add(serverInfo);
            }
        }

        SortServerList();

        if (json.ContainsKey("upload"))
        {
            // Only the first element of the "upload" array is read, and any further entries are
            // ignored; "download" below is handled the same way.
            m_UploadIPInfo.Parse((json["upload"] as JsonNode_Array)[0] as JsonNode_Object);
        }

        if (json.ContainsKey("download"))
        { 
            m_DownloadIPInfo.Parse((json["download"] as JsonNode_Array)[0] as JsonNode_Object);
        }

        if (json.ContainsKey("versioncode"))
        {
            m_strVersion = (string)(json["versioncode"] as JsonNode_ValueString);
        }

    }

    private void SortServerList()
    {
        // Sorting by descending id first means each of the three groups below keeps
        // highest-id-first order, because entries are appended in list order. For example, ids 5
        // (sign 2), 4 (sign 1) and 3 (sign 1) sort to 5, 4, 3 and end up as 4, 3, 5.
        m_ServerList.Sort( delegate( ServerInfo a, ServerInfo b )
        {
            return b.m_ServerId.CompareTo( a.m_ServerId );}
            );

        List<ServerInfo> commendList = new List<ServerInfo>();
        List<ServerInfo> hotList = new List<ServerInfo>();
        List<ServerInfo> normalList = new List<ServerInfo>();
        for( int i = 0; i < m_ServerList.Count; i++)
        {
            // Sign 1 goes into the first group and sign 2 into the second; every other value,
            // including 0 or 3, falls into the last group.
            if(m_ServerList[i].m_ServerSign == 1)
            {
                commendList.Add(m_ServerList[i]);;
            }
            else if(m_ServerList[i].m_ServerSign == 2)
            {
                  hotList.Add(m_ServerList[i]);;
            }
            else 
            {
                   normalList.Add(m_ServerList[i]);;
            }
        }

        m_SortServerList.AddRange(commendList);
        m_SortServerList.AddRange(hotList);
        m_SortServerList.AddRange(normalList);
        
    }

    public List<ServerInfo> GetServerList()
    {
        return m_SortServerList;
    }

    public ServerInfo GetServerInfoById( int id )
    {
        // This is a linear search over the id-sorted list. With duplicate ids the first match
        // wins, and null means no server had that id.
        for( int i = 0; i < m_ServerList.Count; i++)
        {
            if(m_ServerList[i].m_ServerId == id)
            {
                return m_ServerList[i];
            }
        }
        return null;
    }
}
