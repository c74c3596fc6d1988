/*
 * Turns SplineFollower arrivals into a scripting event on actors. The static constructor registers
 * an extra actor event named OnFollowerReach and subscribes to the static
 * FollowerReachedDestination event. Each arrival is then forwarded to every actor registered on
 * the follower's ScriptActorLink, with the follower's current spline as the payload.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [InitializeWithScript]
    internal static class ActorEvents
    {
        const string FollowerReachEventName = "OnFollowerReach";

        /// <summary>
        /// Id from AddExtraEvent; -1 marks it as unavailable, in which case SendFollowerReachEvent
        /// sends the event by name instead.
        /// </summary>
        static int FollowerReachEvent;

        static ActorEvents()
        {
            FollowerReachEvent = -1;
            FollowerReachEvent = ScriptActorEvents.AddExtraEvent(FollowerReachEventName);

            SplineFollower.FollowerReachedDestination += SplineFollower_FollowerReachedDestination;
        }

        static void SplineFollower_FollowerReachedDestination(SplineFollower follower)
        {
            // Followers without a ScriptActorLink, or whose link has no actor list, raise no
            // script event.
            var link = follower.GetComponent<ScriptActorLink>();
            if (link != null)
            {
                var spline = follower.Spline;
                var actors = link.RegisteredActors;

                if (actors != null)
                {
                    foreach (var actor in actors)
                    {
                        SendFollowerReachEvent(actor, spline);
                    }
                }
            }
        }

        internal static void SendFollowerReachEvent(ScriptActor actor, SplineBehaviour spline)
        {
            if (FollowerReachEvent != -1)
            {
                actor.SendEvent(FollowerReachEvent, spline);
            }
            else
            {
                actor.SendEvent(FollowerReachEventName, spline);
            }
        }
    }
}
