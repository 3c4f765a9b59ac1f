using Xunit;

// DeviceControlDev, SerialParser and the CTT1 flags are singletons with static state, and the state
// items (Status.Init ...) are static too: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
