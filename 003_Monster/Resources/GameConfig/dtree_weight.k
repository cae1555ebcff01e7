id	power2	power3	power4	power5	weight1	weight2	weight3	weight4
101	0	2	5	10				
102	0	2	5	10				
103	0	2	5	10				
104	0	2	5	10				
105	0	2	5	10				
106	0	2	5	10				
