/*
 * A script event node that subscribes to a channel for one message name and, when that message
 * arrives, puts up to three arguments on typed output ports and the whole array on another port,
 * then raises the event. OnInit with a true stage reads the channel and message-name ports and
 * registers this node as a listener. OnDeinit unregisters using the values cached at init, so the
 * two calls are meant to run as a pair. OnModified retypes the three dynamic outputs from the type
 * ports, with object used when a type port is null.
 */
namespace CytaZa
{
    [ScriptNodeAttribute("Events/Channel Message Event", "An event that occurs when a message is received in a specified channel.")]
    public class ChannelMessageScriptEvent : ScriptEvent, IChannelListener
    {
        [StrictStringAttribute(true, true, false, false, false, ExtraCharacters = "_")]
        [ScriptPortAttribute("channel", "The channel to subscribe to.")]
        private InputPort<ScriptChannel> channel = new InputPort<ScriptChannel>();

        [StrictStringAttribute(true, true, false, false, false, ExtraCharacters = "_")]
        [ScriptPortAttribute("messageName", "The message name to listen for.")]
        private InputPort<string> messageName = new InputPort<string>("OnMessage");

        [AllowNullAttribute]
        [ScriptPortAttribute("arg1Type", "The type of the first argument.")]
        private InputPort<System.Type> arg1Type = new InputPort<System.Type>();

        [ScriptPortAttribute("arg2Type", "The type of the second argument.")]
        [AllowNullAttribute]
        private InputPort<System.Type> arg2Type = new InputPort<System.Type>();

        [AllowNullAttribute]
        [ScriptPortAttribute("arg3Type", "The type of the third argument.")]
        private InputPort<System.Type> arg3Type = new InputPort<System.Type>();

        [ScriptPortAttribute("arg1", "The first argument.")]
        private DynamicOutputPort arg1 = new DynamicOutputPort();

        [ScriptPortAttribute("arg2", "The second argument.")]
        private DynamicOutputPort arg2 = new DynamicOutputPort();

        [ScriptPortAttribute("arg3", "The third argument.")]
        private DynamicOutputPort arg3 = new DynamicOutputPort();

        [ScriptPortAttribute("args", "The argument array.")]
        private OutputPort<object[]> args = new OutputPort<object[]>();

        /// <summary>
        /// These cache exactly what was registered, so OnDeinit removes that same listener even if
        /// the ports change later. tmpMessageName is non-null only after AddListener ran.
        /// </summary>
        private ScriptChannel tmpChannel;
        private string tmpMessageName;

        protected override void OnInit(bool stage)
        {
            base.OnInit(stage);

            // A false stage only clears the cached values; this branch neither adds nor removes a
            // listener.
            if(stage)
            {
                tmpChannel = channel.GetValue();
                tmpMessageName = messageName.GetValue();

                if(tmpChannel!=null)
                {
                    if(!string.IsNullOrEmpty(tmpMessageName))
                    {
                        tmpChannel.AddListener(this, tmpMessageName);
                    }
                    else
                    {
                        // An empty or null name counts as unset. Clearing the cache here stops
                        // OnDeinit from calling RemoveListener for a registration that never
                        // happened.
                        tmpMessageName = null;

                        LogError("ChannelMessageScriptEvent needs message name set.");
                    }
                }
            }
            else
            {
                tmpChannel = null;
                tmpMessageName = null;
            }
        }

        protected override void OnDeinit(bool stage)
        {
            if(tmpChannel!=null)
            {
                // A cached name means AddListener ran, so only then is RemoveListener called.
                if(tmpMessageName!=null)
                {
                    tmpChannel.RemoveListener(this, tmpMessageName);
                    tmpMessageName = null;
                }

                tmpChannel = null;
            }

            base.OnDeinit(stage);
        }

        protected override void OnModified()
        {
            // A null type port falls back to object, so each output always has a concrete type.
            System.Type t1 = arg1Type.GetValue();
            if(t1==null)
                t1 = typeof(object);

            System.Type t2 = arg2Type.GetValue();
            if(t2==null)
                t2 = typeof(object);

            System.Type t3 = arg3Type.GetValue();
            if(t3==null)
                t3 = typeof(object);

            arg1.ChangeType(t1);
            arg2.ChangeType(t2);
            arg3.ChangeType(t3);
        }

        /// <summary>
        /// The type ports are read again on every message rather than reusing the types applied in
        /// OnModified.
        /// </summary>
        public void OnMessageReceived(ScriptChannel channel, string messageName, object[] args)
        {
            System.Type t1 = arg1Type.GetValue();
            if(t1==null)
                t1 = typeof(object);

            System.Type t2 = arg2Type.GetValue();
            if(t2==null)
                t2 = typeof(object);

            System.Type t3 = arg3Type.GetValue();
            if(t3==null)
                t3 = typeof(object);

            // A slot gets its element only if the array is long enough, the element is non-null,
            // and its runtime type is assignable to the port type; otherwise the slot gets null.
            // For example, with arg1Type int and args {"a", 5}, arg1 is null because string is not
            // assignable to int, while arg2 with type object gets 5.
            if(t1!=null && args!=null && args.Length>0 && args[0]!=null && t1.IsAssignableFrom(args[0].GetType()))
               this.arg1.Value = args[0];
            else
                this.arg1.Value = null;

            if(t2!=null && args!=null && args.Length>1 && args[1]!=null && t2.IsAssignableFrom(args[1].GetType()))
               this.arg2.Value = args[1];
            else
                this.arg2.Value = null;

            if(t3!=null && args!=null && args.Length>2 && args[2]!=null && t3.IsAssignableFrom(args[2].GetType()))
               this.arg3.Value = args[2];
            else
                this.arg3.Value = null;

            // The array is passed on unfiltered. It may be null, and it includes elements past the
            // third as well as elements rejected above.
            this.args.Value = args;

            // All outputs are set before the event fires, so downstream nodes read this message's
            // values.
            OnEventOccured();
        }
    }
}
