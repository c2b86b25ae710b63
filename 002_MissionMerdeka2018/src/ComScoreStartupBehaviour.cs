/*
 * At startup, builds a comScore publisher configuration from the publisher id and secret,
 * registers it as an Analytics client, and then starts Analytics.
 */
using UnityEngine;
using ComScore;

public class ComScoreStartupBehaviour : MonoBehaviour
{
    void Start()
    {
        ComScore.PublisherConfiguration comScorePublisher = new PublisherConfigurationBuilder()
            .PublisherId("YOUR_COMSCORE_PUBLISHER_ID")
            .PublisherSecret("YOUR_COMSCORE_PUBLISHER_SECRET")
            .Build();
            
        Analytics.Configuration.AddClient(comScorePublisher);
        Analytics.Start();
    }
}
