// The screens name the static data managers as StaticData.X from outside PrideLor.Client.Data as
// well as from inside it; this alias lets that name reach the namespace everywhere.
global using StaticData = PrideLor.Client.Data.StaticData;
