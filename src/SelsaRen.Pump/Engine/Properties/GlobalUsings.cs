// Most engine files name the engine's string resources as plain `Resources` without
// a using directive for their namespace; this makes that namespace visible to all of them.
global using SelsaRen.Pump.Engine.Properties;
