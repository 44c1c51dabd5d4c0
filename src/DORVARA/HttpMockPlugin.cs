/*
 * Lets requests be answered from a local JSON file instead of the network. Before each request the
 * plugin asks the Mocker singleton whether the request's Url has an enabled mock. If it does, the
 * plugin installs a MockerLoader, which HttpService then uses in place of its default loader. The
 * config is read once, on first use, from Application.dataPath/DorvaraLib/XCMockConfig.mockjson
 * and parsed into MockConfig, MockData and OneMock objects, so edits to the file take effect only
 * after a restart. Lookups use Url rather than FinalUrl, so GET parameters do not affect matching.
 */
using System;
using UnityEngine;
using System.IO;
using MiniJSON;
using System.Collections.Generic;

namespace DORVARA
{
    public class HttpMockPlugin : HttpServicePlugin
    {
        /// <summary>
        /// Only the will-request hook changes behaviour; the response hook is empty.
        /// </summary>
        public override void Register(HttpService service)
        {
            service.onServiceWillRequestHandler += OnServiceWillRequest;
            service.onServiceDidResponseHandler += OnServiceDidResponse;
        }

        public void OnServiceWillRequest(HttpService service, HttpRequest request)
        {
            // Relies on HttpService clearing its loader before raising this event and keeping any
            // loader set here.
            if (HttpMockPlugin.Mocker.Instance.CanMockForUrl(request.Url))
            {
                Debug.LogWarning("Mocking:" + request.FinalUrl);
                // Replaces the service's loader for this request.
                service.HttpLoader = new HttpMockPlugin.MockerLoader(request);
            }
            
        }

        public void OnServiceDidResponse(HttpService service, HttpResponse response)
        {

        }
        class MockerLoader : HttpLoader
        {
            public MockerLoader(HttpRequest request) : base(request) { }
            public override void  Start()
            {
                 // The answer is delivered synchronously inside Start, so the caller's callback
                 // runs before HttpService raises its did-request event; StatusCode stays 0 and
                 // Data stays null.
                 string url = Request.Url;
                 string text = HttpMockPlugin.Mocker.Instance.MockedDataForUrl(url);
                    
                HttpResponse response = new HttpResponse();
                response.Text = text;
                response.Request = Request;
                NotifyLoadCompleted(response);               
            }
        }

        class Mocker
        {
            public Mocker()
            {
                string mockConfigPath = Application.dataPath + "/" + "DorvaraLib" + "/" +  "XCMockConfig.mockjson";
                // A null result, from a missing file or one that is not a JSON object, turns
                // mocking off for the whole process.
                MockConfig = MockConfig.ConfigFromFile(mockConfigPath);
            }

            MockConfig MockConfig { get; set; }
            
            private static Mocker instance;
            public static Mocker Instance
            {
                get
                {
                    // Created on first access; the file is not read again afterwards.
                    if (instance == null)
                    {
                        instance = new Mocker();
                    }
                    return instance;
                }
            }

            /// <summary>
            /// False when mocking is off, the file is missing or unparsable, or the url has no
            /// enabled entry.
            /// </summary>
            public bool CanMockForUrl(string url)
            {
                bool enabled = MockConfig != null && MockConfig.IsEnabled;
                if (!enabled)
                {
                    return false;
                }
                MockData data = MockConfig.MockDataForUrl(url);
                if (data == null || !data.IsEnabled)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Indexes the dictionary directly and throws KeyNotFoundException for an unknown url;
            /// OnServiceWillRequest checks CanMockForUrl first.
            /// </summary>
            public string MockedDataForUrl(string url)
            {
                MockData data = MockConfig.Mocks[url];
                return data.MockValue;
            }

        }

        class MockConfig
        {
            public MockConfig() { }

            public bool IsEnabled { get; set; }
            public IDictionary<String, MockData> Mocks { get; set; }

            /// <summary>
            /// Expected shape:
            /// {"enabled":true,"mocks":[{"url":...,"enabled":...,"valueKey":...,"values":[{...}]}]}.
            /// Only IOException is caught, which includes a missing file; a missing key, a wrong
            /// type or a repeated url throws to the caller.
            /// </summary>
            public static MockConfig ConfigFromFile(string file)
            {
                try
                {
                    FileStream fs = new FileStream(file, FileMode.Open);
                    StreamReader sr = new StreamReader(fs);
                    string configText = sr.ReadToEnd();
                    sr.Close();
                    Dictionary<string, object> jsonDict = Json.Deserialize(configText) as Dictionary<string, object>;
                    if (jsonDict != null)
                    {
                        MockConfig config = new MockConfig();
                        // The top-level flag must be a JSON boolean for this cast to succeed.
                        config.IsEnabled = (bool)jsonDict["enabled"];
                        List<object> mockList = jsonDict["mocks"] as List<object>;                        
                        config.Mocks = new Dictionary<String, MockData>();
                        foreach (object mock in mockList)
                        {
                            MockData data = MockData.ParseFromDictionary(mock as Dictionary<string, object>);
                            config.Mocks.Add(data.Url, data);
                        }
                        return config;
                    }
                    else
                    {
                        return null;
                    }

                }
                catch (IOException ex)
                {
                    Debug.LogException(ex);
                    return null;
                }
            }

            public MockData MockDataForUrl(string url)
            {
                MockData data;
                // TryGetValue leaves data null when the url has no entry.
                Mocks.TryGetValue(url, out data);
                return data;
            }
        }

        /// <summary>
        /// One candidate answer: Key is the name that valueKey selects by, and Value is the
        /// response text.
        /// </summary>
        class OneMock
        {
            public OneMock() { }
            public string Key { get; set; }
            public string Value { get; set; }
        }

        class MockData
        {

            public MockData() { }

            public bool IsEnabled { get; set; }

            public string Url { get; set; }

            public string ValueKey { get; set; }

            public IDictionary<string, OneMock> CandidateValues { get; set; }

            /// <summary>
            /// Returns null for an entry that is not an object. Because enabled goes through
            /// Convert.ToBoolean, a JSON boolean or a "true"/"false" string both work here, unlike
            /// the top-level flag.
            /// </summary>
            public static MockData ParseFromDictionary(IDictionary<string, object> dict)
            {
                if (dict == null)
                {
                    return null;
                }
                else
                {
                    return new MockData()
                    {
                        Url = dict["url"] as string,
                        IsEnabled = System.Convert.ToBoolean(dict["enabled"]),
                        ValueKey = dict["valueKey"] as string,
                        CandidateValues = OneMocksFromList(dict["values"] as IList<object>)
                    };
                }
                
            }

            /// <summary>
            /// Flattens every object in values into one key map. Example: [{"ok":"A"},{"err":"B"}]
            /// gives ok→A and err→B. A key repeated across objects throws, and a value that is not
            /// a string is stored as null.
            /// </summary>
            private static IDictionary<string, OneMock> OneMocksFromList(IList<object> list)
            {
                Dictionary<string, OneMock> mocksDict = new Dictionary<string,OneMock>();
                foreach (IDictionary<string, object> items in list)
                {
                    foreach (KeyValuePair<string, object> item in items)
                    {
                        OneMock mock = new OneMock();
                        mock.Key = item.Key;
                        mock.Value = item.Value as string;
                        mocksDict.Add(mock.Key, mock);
                    }
                }
                return mocksDict;
            }

            public string MockValue
            {
                get
                {
                    // Example: with the map above and valueKey "err", MockValue is "B"; an unknown
                    // key gives null, which becomes the response Text.
                    if (ValueKey != null)
                    {
                        OneMock mock;
                        CandidateValues.TryGetValue(ValueKey, out mock);
                        if (mock != null)
                        {
                            return mock.Value;
                        }
                        return null;
                    }
                    else
                    {
                        Debug.LogError("value key is null");
                        return null;
                    }                    
                }
            }
        
        }
    }
}
