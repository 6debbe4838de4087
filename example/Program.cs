// The example's start: builds the scene and runs the script on standard input, a line at a time.
var scene = new Scene();
// The loop ends when ReadLine gives null at the end of input.
string line;
while ((line = System.Console.ReadLine()) != null) scene.Run(line);
