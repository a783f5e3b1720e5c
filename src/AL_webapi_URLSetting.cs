/// <summary>
/// Holds, for each kind of endpoint, a set of base URLs for the production, development, test and
/// staging servers, read through WEB and API. Subclasses fill the two sets in their constructors
/// through the protected setters. Callers then read a URL_TYPE and pick one of its four addresses.
/// If a subclass leaves a set unassigned, the property returns a shared placeholder instead of
/// null.
/// </summary>
public abstract class AL_webapi_URLSetting
{
    public class URL_TYPE
    {
        public URL_TYPE(string url, string dev_url, string test_url)
        {
            this.url = url;
            this.dev_url = dev_url;
            this.test_url = test_url;
        }

        /// <summary>
        /// Four-argument form; the three-argument form above leaves staging_url null, so
        /// STAGING_URL returns null for such instances.
        /// </summary>
        public URL_TYPE(string url, string dev_url, string test_url, string staging_url)
        {
            this.url = url;
            this.dev_url = dev_url;
            this.test_url = test_url;
            this.staging_url = staging_url;
        }

        private string test_url;
        private string dev_url;
        private string url;
        private string staging_url;

        public string URL
        {
            get
            {
                return url;
            }
        }

        public string DEV_URL
        {
            get
            {
                return dev_url;
            }
        }

        public string TEST_URL
        {
            get
            {
                return test_url;
            }
        }

        public string STAGING_URL
        {
            get
            {
                return staging_url;
            }
        }
    }

    protected AL_webapi_URLSetting(){}

    private URL_TYPE m_urlType_web;
    private URL_TYPE m_urlType_api;

    /// <summary>
    /// WEB and API both fall back to this one instance, so every unset slot in every subclass
    /// returns the same object.
    /// </summary>
    private static URL_TYPE s_dummyUrlType = new URL_TYPE(string.Empty, string.Empty, string.Empty, string.Empty);

    protected void setWebURLType(URL_TYPE url_type)
    {
        m_urlType_web = url_type;
    }
    
    protected void setApiURLType(URL_TYPE url_type)
    {
        m_urlType_api = url_type;
    }

    public URL_TYPE WEB
    {
        get
        {
            return (m_urlType_web != null) ? m_urlType_web : s_dummyUrlType;
        }
    }

    public URL_TYPE API
    {
        get
        {
            return (m_urlType_api != null) ? m_urlType_api : s_dummyUrlType;
        }
    }
}

public class AL_webapi_URLSetting_GAM_PP : AL_webapi_URLSetting
{
    public AL_webapi_URLSetting_GAM_PP()
    {
        // The web and API sets share the development, test and staging hosts; only the production
        // entry differs.
        setWebURLType(new URL_TYPE("http://www.game-service.example/", "http://www.dev.game-service.example/", "http://test.game-service.example/", "http://www.staging.game-service.example/"));
        setApiURLType(new URL_TYPE("http://api.game-service.example/", "http://www.dev.game-service.example/", "http://test.game-service.example/", "http://www.staging.game-service.example/"));
    }
}
